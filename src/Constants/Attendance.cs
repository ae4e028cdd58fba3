/*
 * Groups fixed limits and codes: attendance and event intervals, name-length limits per screen,
 * service error codes and a message, and a web view margin.
 */
using UnityEngine;

namespace Constants
{
	public class Attendance
	{
        /// <summary>
        /// 86,400, one day if read as seconds; the debug value is 60.
        /// </summary>
        public const long CHECK_TIME = (long)1 * 24 * 60 * 60;
        public const long DEBUG_CHECK_TIME = (long)1 * 60;
        /// <summary>
        /// 25 days per cycle, the same count that AttendancePopup lays out as cells.
        /// </summary>
        public const int DAY_ALL = 25;
	}
	
	public class EventInfo
	{
        /// <summary>
        /// 604,800, seven days if read as seconds; the debug value is the same.
        /// </summary>
        public const long CHECK_TIME = (long)7 * 24 * 60 * 60;
        public const long DEBUG_CHECK_TIME = (long)7 * 24 * 60 * 60;
	}
	public class NameLimit
	{
        public const int LOBBYROOM_FRIEND = 12;
        public const int LOBBYROOM_INVITE = 18;
        public const int LOBBYROOM_SENDMESSAGE = 14;
        public const int MESSAGEBOX_MESSAGE = 24;
        public const int MESSAGEBOX_GIFT = 24;
        public const int GAMEROOM_PLAYER = 14;
        public const int GAMEPLAY_PLAYER = 6;
	}
	
	public class KakaoErrorProtocal
	{
		/// <summary>
		/// Error codes are kept as negative numbers in string form, so they are compared as
		/// strings.
		/// </summary>
		public const string UNKNOWN_ERROR = "-500";
		public const string TODAY_QUOTA_INVITE_MESSAGE_OVER = "-32";
		public const string MESSAGE_BLOCK_USER = "-16";
		public const string INVITE_MESSAGE_BLOCKED = "-17";
		public const string DEACTIVATED_USER = "-11";
		public const string NOT_FOUND = "-10";
		public const string INVITE_MESSAGE_ERROR = "-31";
	}
	
	public class KakaoErrorMessage
	{
		public const string CANCEL_BY_USER = "Cancel by User.";
	}
	
	public class WebviewDefines
	{
		public const int BOTTOM_MARGIN = 75;
	}
}
