/*
 * Holds starting values whose names match PlayPreference keys, along with the three review-chance
 * states.
 */
using UnityEngine;

namespace Constants
{
	public class UserPrivateData
	{
        public const long C = 300L;
        public const int T = 5;
        public const int A_1 = 10;
        public const int A_2 = 10;
        public const int A_3 = 10;
		public const double LAST_ATTENDANCE_TIME = 0.0;
		public const int LAST_ATTENDANCE_DAY = 0;

		public const string SPOT_EVENT_ID = "0";

		public const int REVIEW_CHANCE_STATE = 0;
		
		public const int RANK = 0;
		public const int BINGO = 0;
		
	}
	
	/// <summary>
	/// Three review-chance states, 0 to 2; the REVIEW_CHANCE_STATE default of 0 above equals
	/// DEFAULT.
	/// </summary>
	public class ReviewChanceState
	{
		public const int DEFAULT = 0;
		public const int REWARD_POPUP = 1;
		public const int REWARD_END = 2;
	}
}
