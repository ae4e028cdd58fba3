/*
 * Lists string keys for player data and options, and parses typed keys made of a prefix plus a
 * number. Each Is...Type method checks a prefix (i_s_, i_m_, a or e_). Its Get...Index partner
 * drops that many characters and parses the rest with int.Parse. Strings shorter than the prefix
 * give false or 0.
 */
using UnityEngine;

namespace Constants
{
	public class PlayPreference
	{
		public const string ID = "Id";
		public const string PWD = "pwd";
		public const string NICKNAME = "nickname";
		public const string PROFILE_URL = "profileurl";	//profileurl
		
		public const string OPTION_MUSIC = "option_music";
		public const string OPTION_SOUND = "option_sound";
		
		public const string C = "c";
		public const string T = "t";
		public const string A_1 = "a1";
		public const string A_2 = "a2";
		public const string A_3 = "a3";
		
		public const string I_S_U = "i_s_u"; //stamp undefined default
		/// <summary>
		/// The _L constants are bare prefixes used by the parsers below; the numbered keys are
		/// those prefixes followed by 0 to 12.
		/// </summary>
		public const string I_S_L = "i_s_"; // for search
		public const string I_S_0 = "i_s_0";
		public const string I_S_1 = "i_s_1";
		public const string I_S_2 = "i_s_2";
		public const string I_S_3 = "i_s_3";
		public const string I_S_4 = "i_s_4";
		public const string I_S_5 = "i_s_5";
		public const string I_S_6 = "i_s_6";
		public const string I_S_7 = "i_s_7";
		public const string I_S_8 = "i_s_8";
		public const string I_S_9 = "i_s_9";
		public const string I_S_10 = "i_s_10";
		public const string I_S_11 = "i_s_11";
		public const string I_S_12 = "i_s_12";
		
		public const string I_M_U = "i_m_u"; // stamp mark undefined default;
		public const string I_M_L = "i_m_"; // for search
		public const string I_M_0 = "i_m_0";
		public const string I_M_1 = "i_m_1";
		public const string I_M_2 = "i_m_2";
		public const string I_M_3 = "i_m_3";
		public const string I_M_4 = "i_m_4";
		public const string I_M_5 = "i_m_5";
		public const string I_M_6 = "i_m_6";
		public const string I_M_7 = "i_m_7";
		public const string I_M_8 = "i_m_8";
		public const string I_M_9 = "i_m_9";
		public const string I_M_10 = "i_m_10";
		public const string I_M_11 = "i_m_11";
		public const string I_M_12 = "i_m_12";
		
		public const string E_L = "e_"; // for search
		public const string E_0 = "e_0";
		public const string E_1 = "e_1";
		public const string E_2 = "e_2";
		public const string E_3 = "e_3";
		
		public const string LAST_ATTENDANCE_TIME = "last_attendence_time";
		public const string LAST_ATTENDANCE_DAY = "last_attendence_day";

		public const string DEFAULT_STAMP_INDEX = "default_stamp_index";

		public const string SELECTED_ROOM_TICKET = "selected_room_ticket";
		public const string SELECTED_ROOM_LEVEL = "selected_room_level"; // for kakaolink

		public const string SHOW_MY_INFO = "show_my_info";
		public const string GAME_NOTI_FLAG = "sys_noti_flag";
		public const string EVENT_NOTI_FLAG = "evnet_noti_flag";

		public const string EVENT_NOT_SHOW_NOTI_SAVE_TIME = "event_not_show_noti_save_time";
		public const string CHECK_TUTORIAL = "check_tuto";

		public const string RANK = "rank";
		public const string BINGO = "bingo";

		public const string PUBLIC_DATA_VERSION = "public_data_version";

		public const string SPOT_EVENT_ID = "spot_id";

		public const string REVIEW_CHANCE_STATE = "review_state";
		public const string CHECK_TERMINATE_ID = "check_terminate_id";
			
		/// <summary>
		/// Compares only the first four characters, so i_s_7 and the default i_s_u both return
		/// true; a null type throws on Length.
		/// </summary>
		public static bool IsStampType(string type)
		{
			if(type.Length >= I_S_L.Length)
			{
				return type.Substring(0,I_S_L.Length).Equals(I_S_L);
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// Checks only the prefix's length, not its text: it drops four characters and parses the
		/// rest. So i_s_7 gives 7, i_m_3 also gives 3, and i_s_u makes int.Parse throw
		/// FormatException.
		/// </summary>
		public static int GetStampIndex(string type)
		{
			if(type.Length >= I_S_L.Length)
			{
				return int.Parse(type.Remove(0,I_S_L.Length));
			}
			else
			{
				return 0;
			}
		}
		
		
		public static bool IsStampMarkType(string type)
		{
			if(type.Length >= I_M_L.Length)
			{
				return type.Substring(0,I_M_L.Length).Equals(I_M_L);
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// Same pattern with i_m_; i_m_12, for example, gives 12.
		/// </summary>
		public static int GetStampMarkIndex(string type)
		{
			if(type.Length >= I_M_L.Length)
			{
				return int.Parse(type.Remove(0,I_M_L.Length));
			}
			else
			{
				return 0;
			}
		}
		
		/// <summary>
		/// Any string starting with a counts, so a1 to a3 all match as items.
		/// </summary>
		public static bool IsItemType(string type)
		{
			if(type.Length >= "a".Length)
			{
				return type.Substring(0,"a".Length).Equals("a");
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// Drops the single leading character: a2 gives 2, while a bare a leaves an empty string
		/// and int.Parse throws.
		/// </summary>
		public static int GetItemIndex(string type)
		{
			if(type.Length >= "a".Length)
			{
				return int.Parse(type.Remove(0,"a".Length));
			}
			else
			{
				return 0;
			}
		}
		
		
		public static bool IsEventType(string type)
		{
			if(type.Length >= E_L.Length)
			{
				return type.Substring(0,E_L.Length).Equals(E_L);
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// e_3 gives 3; like the others, it parses whatever follows the prefix length.
		/// </summary>
		public static int GetEventIndex(string type)
		{
			if(type.Length >= E_L.Length)
			{
				return int.Parse(type.Remove(0,E_L.Length));
			}
			else
			{
				return 0;
			}
		}
	}
}
