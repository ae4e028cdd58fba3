/*
 * Small records pairing a stamp index with a state, and a stamp index with a count;
 * GetStampPassiveAbilityValue sums only stamps whose state is 1.
 */
namespace GameData  {
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public class StampData
    {
        public StampData(int index, int state)
        {
            this.mIndex = index;
            this.mState = state;
        }

        public int mIndex;
        public int mState;
    }

    public class StampMarkData
    {
        public StampMarkData(int index, int count)
        {
            this.mIndex = index;
            this.mCount = count;
        }

        public int mIndex;
        public int mCount;
    }
}
