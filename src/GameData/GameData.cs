/*
 * Holds the game's shared data types: static configuration and language choice in GameInfo, a
 * callback bundle for user data updates, table loading, and plain records for events, notices,
 * fake textures and gift messages. Most types only carry fields for other code to fill. The logic
 * here is the language lookup, which persists its choice in PlayerPrefs, the event ToString dump,
 * and the gift message constructor that reads a SimpleJSON node.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using System.Security.Cryptography;
using System.Text;
using System;

namespace GameData
{
    public class WinnerEventData
    {
        public string EventId;
        public string RegData;
    }

    // 게임에 필요한 데이터들 (계정데이터)
    public class GameInfo
    {

        /// <summary>
        /// The static fields start empty, zero or false and can change at runtime; the const fields
        /// are fixed at compile time and copied into any code that reads them.
        /// </summary>
        public static bool USE_DUMMY_DATA = false;

        public static string BSERVER_IP = "";
        public static string SECURE_KEY = "";

        public static string MARKET_URL = "";
        public static string IOS_URL = "";

        public static string CURRENT_SCENE = "Main";

        public static int TICKET_MAX_COUNT = 0;

        public const bool DEBUG = false;

        public const bool IS_CHINA = false;

        public const bool SKIP_EVENT_TEXTURE = false;
        public const bool SKIP_FACEBOOK = false;
        public const bool SKIP_TUTORIAL = false;
        public const bool TEST_TUTORIAL = false;
        public const bool SKIP_ROOTING = false;

        public const bool QUICK_MODE = false;

        public const bool WEB_PLAYER = false;
        public const bool IOS_IAP_SANDBOX = false;
        public const string VERSION_COMMENT = "";
        public const string VERSION = "3.0.0";
        public const string FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID";

        public const int MESSAGE_STORAGE_TIME = 7;	//7일보기

        /// <summary>
        /// Both 3 by 3 tables start with every entry at 0.
        /// </summary>
        public static float[,] ITEM_COOLTIME = new float[3, 3];
        public static float[,] ITEM_ATTACKTIME = new float[3, 3];

        public static float ATTACK_COOLTIME_ICE = 1f;
        public static float ATTACK_COOLTIME_SPRAY = 1f;
        public static float ATTACK_COOLTIME_TORNADO = 1f;

        public static int[] ATTACK_COOLTIME_ADD_EASY = new int[] {
			5, 2, 0
		};

        public static string EVENT_VERSION = "0";

        public static string SELECTED_LANGUAGE
        {
            get
            {
                // "0" marks an unset choice: the first read asks GetLanguage, stores the result
                // and returns it, and later reads return the stored code. A stored value is
                // returned as is, even if it is not one of the names GetLanguage produces.
                string code = PlayerPrefs.GetString("language_code", "0");
                if (code.Equals("0"))
                {

                    code = GetLanguage();
                    PlayerPrefs.SetString("language_code", code);
                    return code;
                }
                else
                {

                    return code;
                }
            }
            set
            {
                PlayerPrefs.SetString("language_code", value);
            }
        }

        public static string GetLanguage()
        {
            string language = UserData.Instance.mLanguage;
            // Because of Contains, longer codes match too, so "ko-KR" gives Korean and "ja_JP"
            // gives Japanese. Checks run in the order Korean, Japanese, English, and an unmatched
            // value such as "fr" falls back to English.
            if (language.Equals("ko") || language.Equals("Korean") || language.Contains("ko"))
            {
                language = "Korean";
            }
            else if (language.Equals("ja") || language.Equals("Japanese") || language.Contains("ja"))
            {
                language = "Japanese";
            }
            else if (language.Equals("en") || language.Equals("English") || language.Contains("en"))
            {
                language = "English";
            }
            else
            {
                language = "English";
            }
            return language;
        }


    }

    // 유저 데이터 갱신이 필요한 경우(항목 사용, 충전 ) POINT : 연동
    public class UpdateUserData
    {
        /// <summary>
        /// Holds the ticket amount together with the complete and error callbacks; this class only
        /// stores them.
        /// </summary>
        public int addTicket;
        public System.Action complete;
        public System.Action<string, string> error;
    }

    public class GameTable
    {
        public static void LoadTableData()
        {
            // Registers the two tables by their paths under Tables, each with its row type.
            MgrTable.AddAssetTable<StampTableData>("Tables/StampTableData");

            MgrTable.AddAssetTable<LocaleTableData>("Tables/LocaleTableData");
        }
    }

    /// <summary>
    /// Members after PERIOD count up from it, so SPOT is 2 and BINGO is 3, matching the int
    /// eventType values below.
    /// </summary>
    public enum EVENT_TYPE { PERIOD = 1, SPOT, BINGO }

    //서버에서 전해받은 스팟이벤트 string to class
    public class SpotEvnetInfo
    {

        public bool hasEvent;
        public string eventId;
        public int eventType;	// 1-한정판매, 2-스팟, 3-바인고(빙고)
        public string eventStartTime;
        public string eventEndTime;
        public string title;
        public string message;

        public int rewardType;	// 1- point 획득(직접적용)
        public int rewardCount;	// 1- point 갯수

        /// <summary>
        /// Builds one "name : value" line per field, each ending in a newline; title and message
        /// are listed before eventType.
        /// </summary>
        public override string ToString()
        {
            string retStr = string.Empty;
            retStr += "hasEvent : " + hasEvent + "\n";
            retStr += "eventId : " + eventId + "\n";
            retStr += "title : " + title + "\n";
            retStr += "message : " + message + "\n";
            retStr += "eventType : " + eventType + "\n";
            retStr += "eventStartTime : " + eventStartTime + "\n";
            retStr += "eventEndTime : " + eventEndTime + "\n";

            retStr += "rewardType : " + rewardType + "\n";
            retStr += "rewardCount : " + rewardCount + "\n";

            return retStr;
        }
    }

    // 공지사항에 들어가는 정보
    public class GameNoticeData
    {

        // 블로그
        public string mBlogUrl;

        // 6개정도 들어갈 배너이벤트 저장
        public List<itemSet> mEventNoticeUrlSets = new List<itemSet>();

        public class itemSet
        {
            public string url;
            public string clickUrl;
        }

    }

    // 이벤트에 대한 유저 데이터 저장
    public class UserEventData
    {
        public string mId;
        public int mCount;

        public UserEventData(string id, int count)
        {
            mId = id;
            mCount = count;
        }
    }

    // fake texture에 필요한 데이터
    public class FakeTextureData
    {
        public string npcName;
        public Rect uv;
        public string nationalSprite;

        /// <summary>
        /// Copies the three arguments into fields; the name parameter fills npcName.
        /// </summary>
        public FakeTextureData(string name, Rect uv, string nationalSprite)
        {
            this.npcName = name;
            this.uv = uv;
            this.nationalSprite = nationalSprite;
        }
    }

    // 선물 메시지에 필요한 데이터
    public class GiftMessageData
    {
        public string SendTime;
        public int Count;
        public string Message;
        public string Type;

        public GiftMessageData()
        {
        }

        /// <summary>
        /// Reads send_time, message and type as strings through Value, and count as an integer
        /// through AsInt.
        /// </summary>
        public GiftMessageData(JSONNode jsondata)
        {
            SendTime = jsondata["send_time"].Value;
            Count = jsondata["count"].AsInt;
            Message = jsondata["message"].Value;
            Type = jsondata["type"].Value;
        }
    }
}
