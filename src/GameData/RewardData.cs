/*
 * Builds reward payloads and keeps static lookup tables for reward popups. SendRewardData reads
 * the user's coins, tickets, stamps, marks and items from UserData, and AddValue applies one
 * reward key at a time, so after a batch of calls its fields hold the totals to send.
 * RewardMessageData has the same fields for data coming back. RewardData converts between integer
 * reward types and key strings and forwards gift messages through GameDataHandler. Init must run
 * before the texture or attendance tables are read, because they stay null until it does.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

namespace GameData
{
    // 보상 새로운 데이터로 쏴주는 데이터
    public class SendRewardData
    {
        //서버에게 보내는 데이터
        public SendRewardData()
        {
            // All five fields are read from UserData.Instance here, so later AddValue calls start
            // from the user's values at construction time; the mark list comes from
            // CloneStampMarkDataList called with null.
            coin = UserData.Instance.mCoin;
            ticket = UserData.Instance.mTicket;
            stampDataList = UserData.Instance.CloneStampDataList();
            stampMarkDataList = UserData.Instance.CloneStampMarkDataList(null);
            itemDataList = UserData.Instance.CloneItemDataList();
        }

        public long coin;
        public int ticket;
        public List<StampData> stampDataList;
        public List<StampMarkData> stampMarkDataList;
        public List<int> itemDataList;

        /// <summary>
        /// Chooses by key: "t" and "c" add value to tickets or coins, stamp and stamp mark keys
        /// ignore value and grant one unit, item keys add value to one item slot, and any other key
        /// changes nothing.
        /// </summary>
        public void AddValue(string key, int value)
        {
            if ("t".Equals(key))
            {
                ticket += value;
            }
            else if ("c".Equals(key))
            {
                coin += value;
            }
            else if (Constants.PlayPreference.IsStampType(key))
            {
                int stampIndex = Constants.PlayPreference.GetStampIndex(key);
                // A stamp with mState 1 is already held, so the duplicate is paid out as the
                // table's goldPrice for that index; if no table row matches, the duplicate gives
                // nothing.
                if (stampDataList[stampIndex].mState == 1)
                {
                    //이미 있으면 코인으로 바꿔준다
                    StampTableData tableData = MgrTable.GetValue<StampTableData>("index", stampIndex.ToString());
                    if (tableData != null)
                    {
                        coin += tableData.goldPrice;
                    }
                }
                else
                {
                    // The first grant marks the stamp as held, and value is not used, so a stamp
                    // reward with value 3 still grants one stamp.
                    stampDataList[stampIndex].mState = 1;
                }
            }
            else if (Constants.PlayPreference.IsStampMarkType(key))
            {
                int stampIndex = Constants.PlayPreference.GetStampMarkIndex(key);
                // The mark is paid out as exchangeGold_mark coins when the matching stamp is
                // already held or the count has reached the cap of 5; the stamp list is indexed
                // with the mark index, so both lists line up by index.
                if (stampDataList[stampIndex].mState == 1 ||
                    stampMarkDataList[stampIndex].mCount >= 5)
                {
                    StampTableData tableData = MgrTable.GetValue<StampTableData>("index", stampIndex.ToString());
                    if (tableData != null)
                    {
                        coin += tableData.exchangeGold_mark;
                    }
                }
                else
                {
                    // Adds exactly one mark and clamps at 5: a count of 4 becomes 5, and the next
                    // grant takes the coin branch above.
                    stampMarkDataList[stampIndex].mCount = Mathf.Min(5, stampMarkDataList[stampIndex].mCount + 1);
                }
            }
            else if (Constants.PlayPreference.IsItemType(key))
            {
                int itemIndex = Constants.PlayPreference.GetItemIndex(key);
                // GetItemIndex is treated as one-based, so an index of 1 updates itemDataList[0].
                itemIndex--;
                itemDataList[itemIndex] += value;
            }
        }
    }

    //서버에서 받아오는 데이터
    public class RewardMessageData
    {
        public RewardMessageData() { }

        /// <summary>
        /// Same shape as SendRewardData, but nothing is read from UserData; fields stay 0 or null
        /// until the caller sets them.
        /// </summary>
        public long coin;
        public int ticket;
        public List<StampData> stampDataList;
        public List<StampMarkData> stampMarkDataList;
        public List<int> itemDataList;
    }

    //전체 보상 데이터
    public class RewardData
    {
        public RewardData() { }

        private static string UserKey = string.Empty;
        /// <summary>
        /// Both JSON objects are set back to null on every Init call.
        /// </summary>
        public static SimpleJSON.JSONClass RewardJsonClass = null;
        public static SimpleJSON.JSONClass RefundJsonClass = null;

        #region 레이팅. 리뷰관련
        public static bool ReviewChanceCheckFlag = false;
        public static bool ReviewChanceMarketFlag = false;
        #endregion

        /// <summary>
        /// Init clears this list in place instead of replacing it, so any reference held elsewhere
        /// sees the emptied list.
        /// </summary>
        public static List<RewardPopupData> RewardPopupDataList = new List<RewardPopupData>();
        #region 팝업에서 쓰이는 텍스쳐 이름
        /// <summary>
        /// Both maps are keyed by reward strings such as "c", "t", "a1", "i_s_3", "i_m_3" or "e_0",
        /// and stay null until Init builds them.
        /// </summary>
        public static Dictionary<string, string> RewardLargeTextureNames = null;
        public static Dictionary<string, string> RewardSmallTextureNames = null;
        #endregion 팝업에서 쓰이는 텍스쳐 이름

        #region 출석보상 리스트
        /// <summary>
        /// Keys run from 0 to 24 once Init has filled the table.
        /// </summary>
        public static Dictionary<int, AttendanceRewardData> RewardDataList = null;
        #endregion

        /// <summary>
        /// Wraps the four arguments in a GiftMessageData and passes it to the gift message object
        /// on the GameDataHandler singleton; the parameter message and the local message_ are
        /// different values.
        /// </summary>
        public static void SendRewardData(string type, int amount, string sendTime, string message)
        {
            GiftMessageData message_ = new GiftMessageData();

            message_.Type = type;
            message_.SendTime = sendTime;
            message_.Message = message;
            message_.Count = amount;

            GameDataHandler.instance.mGiftMessages.SendMessage(message_);
        }

        #region public methods
        /// <summary>
        /// 클라이언트의 정수형 보상 타입을 서버에서 쓰는 보상 타입 스트링으로 변경해주는 함수
        /// </summary>
        /// <param name="serverType">정수형 보상 타입</param>
        /// <returns>서버에서 쓰는 보상 타입 스트링</returns>
        public static string GetTypeToServer(int serverType)
        {
            // Starting from "t" means any number outside 0 to 17 gives the ticket key, the same as
            // 0. Numbers 2 to 13 map to "i_s_" one lower, so 5 gives "i_s_4"; 14 to 17 give "e_0"
            // to "e_3".
            string type = "t";
            if (serverType == 0) type = "t";
            else if (serverType == 1) type = "c";
            else if (serverType == 2) type = "i_s_1";
            else if (serverType == 3) type = "i_s_2";
            else if (serverType == 4) type = "i_s_3";
            else if (serverType == 5) type = "i_s_4";
            else if (serverType == 6) type = "i_s_5";
            else if (serverType == 7) type = "i_s_6";
            else if (serverType == 8) type = "i_s_7";
            else if (serverType == 9) type = "i_s_8";
            else if (serverType == 10) type = "i_s_9";
            else if (serverType == 11) type = "i_s_10";
            else if (serverType == 12) type = "i_s_11";
            else if (serverType == 13) type = "i_s_12";

            else if (serverType == 14) type = "e_0";
            else if (serverType == 15) type = "e_1";
            else if (serverType == 16) type = "e_2";
            else if (serverType == 17) type = "e_3";

            return type;
        }

        /// <summary>
        /// 서버에서 클라이언트에게 보내는 보상 타입(스트링) 문자열을 파싱해서 정수형 타입으로 변경해주는 함수
        /// </summary>
        /// <param name="clientType">서버에서 보내주는 보상 타입 스트링</param>
        /// <returns>클라이언트에서 처리하기 쉬운 정수형 타입</returns>
        public static int GetTypeToClient(string clientType)
        {
            // Inverse of GetTypeToServer for its 18 outputs, so
            // GetTypeToClient(GetTypeToServer(n)) returns n for n from 0 to 17; any other string,
            // null included, returns 0, the ticket type.
            int type = 0;
            if (clientType == "t") type = 0;
            else if (clientType == "c") type = 1;
            else if (clientType == "i_s_1") type = 2;
            else if (clientType == "i_s_2") type = 3;
            else if (clientType == "i_s_3") type = 4;
            else if (clientType == "i_s_4") type = 5;
            else if (clientType == "i_s_5") type = 6;
            else if (clientType == "i_s_6") type = 7;
            else if (clientType == "i_s_7") type = 8;
            else if (clientType == "i_s_8") type = 9;
            else if (clientType == "i_s_9") type = 10;
            else if (clientType == "i_s_10") type = 11;
            else if (clientType == "i_s_11") type = 12;
            else if (clientType == "i_s_12") type = 13;

            else if (clientType == "e_0") type = 14;
            else if (clientType == "e_1") type = 15;
            else if (clientType == "e_2") type = 16;
            else if (clientType == "e_3") type = 17;

            return type;
        }

        public static void Init()
        {
            // These resets run on every call, while the three tables below are built only when
            // still null and kept afterwards.
            RewardJsonClass = null;
            RefundJsonClass = null;

            RewardPopupDataList.Clear();

            // 팝업에서 쓰이는 텍스쳐 이름
            if (RewardLargeTextureNames == null)
            {
                RewardLargeTextureNames = new Dictionary<string, string>();
                // Mark keys share the same store texture names in both the large and small maps.
                RewardLargeTextureNames["c"] = "reward_icon_large_coin";
                RewardLargeTextureNames["t"] = "reward_icon_large_ticket";

                RewardLargeTextureNames["a1"] = "reward_icon_large_tornado";
                RewardLargeTextureNames["a2"] = "reward_icon_large_ice";
                RewardLargeTextureNames["a3"] = "reward_icon_large_spray";

                RewardLargeTextureNames["i_s_0"] = "reward_icon_large_wood_stamp";
                RewardLargeTextureNames["i_s_1"] = "reward_icon_large_blackwood_stamp";
                RewardLargeTextureNames["i_s_2"] = "reward_icon_large_ivory_stamp";
                RewardLargeTextureNames["i_s_3"] = "reward_icon_large_stone_stamp";
                RewardLargeTextureNames["i_s_4"] = "reward_icon_large_waxseal_stamp";
                RewardLargeTextureNames["i_s_5"] = "reward_icon_large_cloud_stamp";
                RewardLargeTextureNames["i_s_6"] = "reward_icon_large_heart_stamp";
                RewardLargeTextureNames["i_s_7"] = "reward_icon_large_flower_stamp";
                RewardLargeTextureNames["i_s_8"] = "reward_icon_large_gollia_stamp";
                RewardLargeTextureNames["i_s_9"] = "reward_icon_large_cat_stamp";
                RewardLargeTextureNames["i_s_10"] = "reward_icon_large_knight_stamp";
                RewardLargeTextureNames["i_s_11"] = "reward_icon_large_rook_stamp";
                RewardLargeTextureNames["i_s_12"] = "reward_icon_large_greatseal_stamp";

                RewardLargeTextureNames["i_m_0"] = "04[store]_mark_wood";
                RewardLargeTextureNames["i_m_1"] = "04[store]_mark_blackwood";
                RewardLargeTextureNames["i_m_2"] = "04[store]_mark_ivory";
                RewardLargeTextureNames["i_m_3"] = "04[store]_mark_stone";
                RewardLargeTextureNames["i_m_4"] = "04[store]_mark_waxseal";
                RewardLargeTextureNames["i_m_5"] = "04[store]_mark_cloud";
                RewardLargeTextureNames["i_m_6"] = "04[store]_mark_heart";
                RewardLargeTextureNames["i_m_7"] = "04[store]_mark_flower";
                RewardLargeTextureNames["i_m_8"] = "04[store]_mark_gorilla";
                RewardLargeTextureNames["i_m_9"] = "04[store]_mark_cat";
                RewardLargeTextureNames["i_m_10"] = "04[store]_mark_knight";
                RewardLargeTextureNames["i_m_11"] = "04[store]_mark_rook";
                RewardLargeTextureNames["i_m_12"] = "04[store]_mark_greatseal";

                // The e_ keys use the small coin icon even in the large table.
                RewardLargeTextureNames["e_0"] = "reward_icon_small_coin";
                RewardLargeTextureNames["e_1"] = "reward_icon_small_coin";
                RewardLargeTextureNames["e_2"] = "reward_icon_small_coin";
                RewardLargeTextureNames["e_3"] = "reward_icon_small_coin";
            }

            if (RewardSmallTextureNames == null)
            {
                RewardSmallTextureNames = new Dictionary<string, string>();
                RewardSmallTextureNames["c"] = "reward_icon_small_coin";
                RewardSmallTextureNames["t"] = "reward_icon_small_ticket";

                RewardSmallTextureNames["a1"] = "reward_icon_small_tornado";
                RewardSmallTextureNames["a2"] = "reward_icon_small_ice";
                RewardSmallTextureNames["a3"] = "reward_icon_small_spray";

                RewardSmallTextureNames["i_s_0"] = "reward_icon_small_wood_stamp";
                RewardSmallTextureNames["i_s_1"] = "reward_icon_small_blackwood_stamp";
                RewardSmallTextureNames["i_s_2"] = "reward_icon_small_ivory_stamp";
                RewardSmallTextureNames["i_s_3"] = "reward_icon_small_stone_stamp";
                RewardSmallTextureNames["i_s_4"] = "reward_icon_small_waxseal_stamp";
                RewardSmallTextureNames["i_s_5"] = "reward_icon_small_cloud_stamp";
                RewardSmallTextureNames["i_s_6"] = "reward_icon_small_heart_stamp";
                RewardSmallTextureNames["i_s_7"] = "reward_icon_small_flower_stamp";
                RewardSmallTextureNames["i_s_8"] = "reward_icon_small_gollia_stamp";
                RewardSmallTextureNames["i_s_9"] = "reward_icon_small_cat_stamp";
                RewardSmallTextureNames["i_s_10"] = "reward_icon_small_knight_stamp";
                RewardSmallTextureNames["i_s_11"] = "reward_icon_small_rook_stamp";
                RewardSmallTextureNames["i_s_12"] = "reward_icon_small_greatseal_stamp";

                RewardSmallTextureNames["i_m_0"] = "04[store]_mark_wood";
                RewardSmallTextureNames["i_m_1"] = "04[store]_mark_blackwood";
                RewardSmallTextureNames["i_m_2"] = "04[store]_mark_ivory";
                RewardSmallTextureNames["i_m_3"] = "04[store]_mark_stone";
                RewardSmallTextureNames["i_m_4"] = "04[store]_mark_waxseal";
                RewardSmallTextureNames["i_m_5"] = "04[store]_mark_cloud";
                RewardSmallTextureNames["i_m_6"] = "04[store]_mark_heart";
                RewardSmallTextureNames["i_m_7"] = "04[store]_mark_flower";
                RewardSmallTextureNames["i_m_8"] = "04[store]_mark_gorilla";
                RewardSmallTextureNames["i_m_9"] = "04[store]_mark_cat";
                RewardSmallTextureNames["i_m_10"] = "04[store]_mark_knight";
                RewardSmallTextureNames["i_m_11"] = "04[store]_mark_rook";
                RewardSmallTextureNames["i_m_12"] = "04[store]_mark_greatseal";
                RewardSmallTextureNames["e_0"] = "reward_icon_small_coin";
                RewardSmallTextureNames["e_1"] = "reward_icon_small_coin";
                RewardSmallTextureNames["e_2"] = "reward_icon_small_coin";
                RewardSmallTextureNames["e_3"] = "reward_icon_small_coin";
            }

            // 출석보상 리스트
            if (RewardDataList == null)
            {
                // Entries repeat in blocks of five: a "t" reward, then "a2", "a3" and "a1", then
                // an "i_m_" mark with count 2. The first argument is always key plus one, ticket
                // counts rise 1, 5, 7, 10, 15 and the a counts rise from 3 to 7.
                RewardDataList = new Dictionary<int, AttendanceRewardData>();
                RewardDataList[0] = new AttendanceRewardData(1, "t", 1);
                RewardDataList[1] = new AttendanceRewardData(2, "a2", 3);
                RewardDataList[2] = new AttendanceRewardData(3, "a3", 3);
                RewardDataList[3] = new AttendanceRewardData(4, "a1", 3);
                RewardDataList[4] = new AttendanceRewardData(5, "i_m_1", 2);
                RewardDataList[5] = new AttendanceRewardData(6, "t", 5);
                RewardDataList[6] = new AttendanceRewardData(7, "a2", 4);
                RewardDataList[7] = new AttendanceRewardData(8, "a3", 4);
                RewardDataList[8] = new AttendanceRewardData(9, "a1", 4);
                RewardDataList[9] = new AttendanceRewardData(10, "i_m_5", 2);
                RewardDataList[10] = new AttendanceRewardData(11, "t", 7);
                RewardDataList[11] = new AttendanceRewardData(12, "a2", 5);
                RewardDataList[12] = new AttendanceRewardData(13, "a3", 5);
                RewardDataList[13] = new AttendanceRewardData(14, "a1", 5);
                RewardDataList[14] = new AttendanceRewardData(15, "i_m_8", 2);
                RewardDataList[15] = new AttendanceRewardData(16, "t", 10);
                RewardDataList[16] = new AttendanceRewardData(17, "a2", 6);
                RewardDataList[17] = new AttendanceRewardData(18, "a3", 6);
                RewardDataList[18] = new AttendanceRewardData(19, "a1", 6);
                RewardDataList[19] = new AttendanceRewardData(20, "i_m_10", 2);
                RewardDataList[20] = new AttendanceRewardData(21, "t", 15);
                RewardDataList[21] = new AttendanceRewardData(22, "a2", 7);
                RewardDataList[22] = new AttendanceRewardData(23, "a3", 7);
                RewardDataList[23] = new AttendanceRewardData(24, "a1", 7);
                RewardDataList[24] = new AttendanceRewardData(25, "i_m_12", 2);
            }
        }
        #endregion

    }
}
