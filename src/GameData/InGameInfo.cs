/*
 * Holds the state of one match and answers questions about the player's stamps. SettingSpriteName
 * fills three sprite-name lists, but only where they are still null or empty. The ability checks
 * read the StampTableData row of UserData's current stamp from MgrTable. HasAbility tests for an
 * active type, GetCurrentStampAbilityValue sums active values, and HasStampAbility combines these,
 * using up a defence charge for ability 1. GetStampPassiveAbilityValue instead walks every stamp
 * in UserData's list whose state is 1 and sums its passive values.
 */
namespace GameData {
    using System;
    using UnityEngine;
    using System.Collections.Generic;

    public class InGameInfo
    {
        public int mMyRank;
        public int mSelectedTicket;
        public int mRoomLevel;
        public int mPlaySpeedLevel;
        /// <summary>
        /// Remaining charges for stamp ability 1; CanDefenceAbility decrements the copy held by
        /// GameDataHandler.instance.mInGameInfo.
        /// </summary>
        public int mDefenceCount;
        public int mCurrentAttackPlayerIndex;
        public List<string> mArrayPlayItemSpriteName;
        public List<string> mArrayTicketItemSpriteName;
        public List<string> mArrayPopupItemSpriteName;
        public SAProb mSAProb;
        public int mPlayItemCount;
        /// <summary>
        /// Entries already placed; AlreadySettingUv checks a new entry's uv against these.
        /// </summary>
        public List<FakeTextureData> mFakeTextureDatas = new List<FakeTextureData>();
        public int mT;
        public int mW;
        public int mO;
        public long mGameBetMoney;

        public void SettingSpriteName()
        {
            // Each list is built only when missing or empty, so a list already filled elsewhere is
            // kept and a second call changes nothing.
            if ((this.mArrayPlayItemSpriteName == null) || (this.mArrayPlayItemSpriteName.Count <= 0))
            {
                List<string> list1 = new List<string>();
                list1.Add("[inplay]08_02-playitem_item(1_ticket)");
                list1.Add("[inplay]08_02-playitem_item(5_ticket)");
                list1.Add("[inplay]08_02-playitem_item(10_ticket)");
                list1.Add("[inplay]07_02-card_stamp(2_blackwood)");
                list1.Add("[inplay]07_02-card_stamp(3_ivory)");
                list1.Add("[inplay]07_02-card_stamp(4_stone)");
                list1.Add("[inplay]07_02-card_stamp(5_waxseal)");
                list1.Add("[inplay]07_02-card_stamp_cloud");
                list1.Add("[inplay]07_02-card_stamp_heart");
                list1.Add("[inplay]07_02-card_stamp_flower");
                list1.Add("[inplay]07_02-card_stamp_gorilla");
                list1.Add("[inplay]07_02-card_stamp_cat");
                list1.Add("[inplay]07_02-card_stamp_knight");
                list1.Add("[inplay]07_02-card_stamp_rook");
                list1.Add("[inplay]07_02-card_stamp_greatseal");
                list1.Add("[inplay]06_01-attackitem_[btn]tornado(2_select)");
                list1.Add("[inplay]06_02-attackitem_[btn]ice(2_select)");
                list1.Add("[inplay]06_03-attackitem_[btn]spray(2_select)");
                list1.Add("[inplay]08_02-playitem_item(5_coin)");
                list1.Add("[inplay]08_02-playitem_item(10_coin)");
                list1.Add("[inplay]08_02-playitem_item(20_coin)");
                list1.Add("[inplay]08_02-playitem_item(30_coin)");
                list1.Add("[inplay]08_02-playitem_item(40_coin)");
                list1.Add("[inplay]08_02-playitem_item(50_coin)");
                list1.Add("[inplay]08_02-playitem_item(100_coin)");
                this.mArrayPlayItemSpriteName = list1;
            }
            // Holds 25 entries, the same count as the play-item list; several names repeat, so a
            // name alone does not identify its index.
            if ((this.mArrayTicketItemSpriteName == null) || (this.mArrayTicketItemSpriteName.Count <= 0))
            {
                List<string> list2 = new List<string>();
                list2.Add("[inplay]08_06-playitem_carditem_01-ticket");
                list2.Add("[inplay]08_06-playitem_carditem_01-ticket");
                list2.Add("[inplay]08_06-playitem_carditem_01-ticket");
                list2.Add("[inplay]08_06-playitem_carditem_01-stamp");
                list2.Add("[inplay]08_06-playitem_carditem_02-stamp");
                list2.Add("[inplay]08_06-playitem_carditem_03-stamp");
                list2.Add("[inplay]08_06-playitem_carditem_04-stamp");
                list2.Add("[inplay]08_06-playitem_carditem_05-stamp");
                list2.Add("[inplay]08_06-playitem_carditem_06-stamp");
                list2.Add("[inplay]08_06-playitem_carditem_07-stamp");
                list2.Add("[inplay]08_06-playitem_carditem_08-stamp");
                list2.Add("[inplay]08_06-playitem_carditem_09-stamp");
                list2.Add("[inplay]08_06-playitem_carditem_10-stamp");
                list2.Add("[inplay]08_06-playitem_carditem_11-stamp");
                list2.Add("[inplay]08_06-playitem_carditem_12-stamp");
                list2.Add("[inplay]08_06-playitem_caritem_03-tornado_item");
                list2.Add("[inplay]08_06-playitem_caritem_04-ice_item");
                list2.Add("[inplay]08_06-playitem_caritem_05-spray_item");
                list2.Add("[inplay]08_06-playitem_carditem_01-coin");
                list2.Add("[inplay]08_06-playitem_carditem_01-coin");
                list2.Add("[inplay]08_06-playitem_carditem_01-coin");
                list2.Add("[inplay]08_06-playitem_carditem_01-coin");
                list2.Add("[inplay]08_06-playitem_carditem_01-coin");
                list2.Add("[inplay]08_06-playitem_carditem_01-coin");
                list2.Add("[inplay]08_06-playitem_carditem_01-coin");
                this.mArrayTicketItemSpriteName = list2;
            }
            // This list has 17 entries, fewer than the other two.
            if ((this.mArrayPopupItemSpriteName == null) || (this.mArrayPopupItemSpriteName.Count <= 0))
            {
                List<string> list3 = new List<string>();
                list3.Add("[inplay]08_02-playitem_item(1_coin)");
                list3.Add("[inplay]08_02-playitem_item(3_ticket)");
                list3.Add("[inplay]06_01-attackitem_[btn]tornado(2_select)");
                list3.Add("[inplay]06_02-attackitem_[btn]ice(2_select)");
                list3.Add("[inplay]06_03-attackitem_[btn]spray(2_select)");
                list3.Add("[inplay]08_06-playitem_carditem_01-stamp");
                list3.Add("[inplay]08_06-playitem_carditem_02-stamp");
                list3.Add("[inplay]08_06-playitem_carditem_03-stamp");
                list3.Add("[inplay]08_06-playitem_carditem_04-stamp");
                list3.Add("[inplay]08_06-playitem_carditem_05-stamp");
                list3.Add("[inplay]08_06-playitem_carditem_06-stamp");
                list3.Add("[inplay]08_06-playitem_carditem_07-stamp");
                list3.Add("[inplay]08_06-playitem_carditem_08-stamp");
                list3.Add("[inplay]08_06-playitem_carditem_09-stamp");
                list3.Add("[inplay]08_06-playitem_carditem_10-stamp");
                list3.Add("[inplay]08_06-playitem_carditem_11-stamp");
                list3.Add("[inplay]08_06-playitem_carditem_12-stamp");
                this.mArrayPopupItemSpriteName = list3;
            }
        }

        public bool AlreadySettingUv(FakeTextureData uv)
        {
            // Linear scan comparing uv with Equals; an empty list gives false, and uv itself must
            // not be null.
            foreach (FakeTextureData data in this.mFakeTextureDatas)
            {
                if (uv.uv.Equals(data.uv))
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// True when any entry of the current stamp's activeTypeArray parses to abilityIndex; if
        /// there is no table row for the current stamp index, the result is false. int.Parse throws
        /// on an entry that is not an integer.
        /// </summary>
        private bool HasAbility(int abilityIndex)
        {
            #region Check Ability
            StampTableData sValue = MgrTable.GetValue<StampTableData>("index", UserData.Instance.CurrentStampIndex.ToString());
            if (sValue != null)
            {
                for (int i = 0; i < sValue.activeTypeArray.Length; i++)
                {
                    if (int.Parse(sValue.activeTypeArray[i]) == abilityIndex)
                        return true;
                }
            }
            #endregion Check Ability

            return false;
        }

        /// <summary>
        /// Consumes one charge per true result: with 2 charges, the first two calls return true and
        /// leave 0, after which every call returns false.
        /// </summary>
        private bool CanDefenceAbility()
        {
            if (GameDataHandler.instance.mInGameInfo.mDefenceCount > 0)
            {
                GameDataHandler.instance.mInGameInfo.mDefenceCount--;
                return true;
            }
            return false;
        }

        public float GetCurrentStampAbilityValue(Constants.GameDefines.StampAbility ability)
        {
            #region Check Ability
            // Every matching active type adds its value, so one ability can stack within a stamp;
            // e.g. types "3","5","3" with values "0.5","1","0.25" give 0.75 for ability 3. No row
            // or no match gives 0.
            float result = 0;
            
            StampTableData sValue = MgrTable.GetValue<StampTableData>("index", UserData.Instance.CurrentStampIndex.ToString());
            if (sValue != null)
            {
                for (int i = 0; i < sValue.activeTypeArray.Length; i++)
                {
                    // activeValueArray must be at least as long as activeTypeArray. The table's
                    // values use a decimal point whatever the device's culture.
                    if (int.Parse(sValue.activeTypeArray[i]) == (int)ability)
                        result += float.Parse(sValue.activeValueArray[i], System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            #endregion Check Ability

            return result;
        }

        /// <summary>
        /// Unlike the active checks, this ignores the current stamp and sums over every stamp in
        /// UserData.Instance.mStampDataList whose mState is 1; stamps in other states add nothing.
        /// </summary>
        public int GetStampPassiveAbilityValue(Constants.GameDefines.StampPassiveAbility ability)
        {
            #region Check Ability
            int result = 0;

            for (int i = 0; i < UserData.Instance.mStampDataList.Count; i++)
            {
                if (UserData.Instance.mStampDataList[i].mState == 1)
                {
                    // Precondition: each stamp with state 1 must have a table row, since sValue is
                    // read directly.
                    StampTableData sValue = MgrTable.GetValue<StampTableData>("index", UserData.Instance.mStampDataList[i].mIndex.ToString());

                    // Both passive slots are checked, so a stamp whose two slots share a type
                    // contributes both values.
                    if(sValue.passiveType_0 == (int)ability)
                        result += sValue.passiveValue_0;
                    if (sValue.passiveType_1 == (int)ability)
                        result += sValue.passiveValue_1;


                    // A slot of passive type 2 also counts toward each of these three item-count
                    // abilities; e.g. a stamp with type 2 value 1 in slot 0 and ADD_ICE_ITEM_COUNT
                    // value 2 in slot 1 yields 3 for ice and 1 each for tornado and spray.
                    if (ability == Constants.GameDefines.StampPassiveAbility.ADD_TORNADO_ITEM_COUNT
                        || ability == Constants.GameDefines.StampPassiveAbility.ADD_ICE_ITEM_COUNT
                        || ability == Constants.GameDefines.StampPassiveAbility.ADD_SPRAY_ITEM_COUNT)
                    {
                        #region 모든 3종의 아이템
                        if (sValue.passiveType_0 == 2)
                            result += sValue.passiveValue_0;
                        if (sValue.passiveType_1 == 2)
                            result += sValue.passiveValue_1;
                        #endregion
                    }
                }
            }
            #endregion Check Ability

            return result;
        }

        public bool HasStampAbility(int abilityIndex)
        {
            bool result = false;

            // Only indexes 1 to 6 are recognised; any other index returns false.
            switch (abilityIndex)
            {
                case 1:
                    // The charge is taken only when the stamp has ability 1, so testing ability 1
                    // also spends a defence whenever the answer is true.
                    if (this.HasAbility(abilityIndex))
                        result = this.CanDefenceAbility();
                break;
                case 2:
                    // Indexes 2 to 6 only check the table and change no state.
                    result = this.HasAbility(abilityIndex);
                break;
                case 3:
                    result = this.HasAbility(abilityIndex);
                break;
                case 4:
                    result = this.HasAbility(abilityIndex);
                break;
                case 5:
                    result = this.HasAbility(abilityIndex);
                break;
                case 6:
                    result = this.HasAbility(abilityIndex);
                break;
            }

            return result;
        }

    }
}
