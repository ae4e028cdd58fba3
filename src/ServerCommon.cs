/*
 * Holds shared constants for server communication: the preference key for the saved device token,
 * platform codes, response status codes, and the field names used in request forms and response
 * JSON. GetPlatformOS maps the running platform to an OSType code and returns 0 for any other
 * platform. ECPNManager.RegisterAndroidDevice uses that 0 to skip registration.
 */
using UnityEngine;

public class ServerCommon : MonoBehaviour 
{
	/// <summary>
	/// Key that ECPNManager.RegisterAndroidDevice reads to compare an incoming token with the saved
	/// one.
	/// </summary>
	public static string DeviceTokenCheckKey = "deviceTokenCheck";
	
	public static int GetPlatformOS()
	{
		if (Application.platform == RuntimePlatform.Android) 
	    	return ServerCommon.OSType.ANDROID;
	    else if (Application.platform == RuntimePlatform.IPhonePlayer) 
			return ServerCommon.OSType.IOS;
		else
			return 0;
	}
	
	/// <summary>
	/// OS codes sent to the server; GetPlatformOS returns 0 when the platform is neither of these.
	/// </summary>
	public class OSType
	{
		public static readonly int ANDROID = 1;
		public static readonly int IOS = 2;
	}
	/// <summary>
	/// Status values in server responses: 0 for success and negative codes for failures. They are
	/// grouped as -100s for parameter, authentication and session problems, -200 for database
	/// errors and -300s for event errors.
	/// </summary>
	public class Protocol
	{
		public static readonly int RESPONSE_SUCCESS = 0;
		public static readonly int RESPONSE_PRAM_ERROR = -100;
		public static readonly int RESPONSE_AUTH_INIT_ERROR = -102;
		public static readonly int RESPONSE_SESSION_TIME_OUT = -101;		
		public static readonly int RESPONSE_DB_ERROR = -200;
		public static readonly int RESPONSE_EVENT_DATA_ERROR = -300; //イベントデータ取得失敗
		public static readonly int RESPONSE_EVENT_PRODUCT_ERROR = -301; //プレゼントデータ取得失敗
		public static readonly int RESPONSE_EVENT_END_ERROR = -302; //イベント終了ににより受領に失敗
		public static readonly int RESPONSE_EVENT_PRODUCT_EXCEED_ERROR = -303; //該当アイテムの配布数超過
		public static readonly int RESPONSE_EVENT_ALREADY_WINNER = -306; //抽選確認時、当選済み
		public static readonly int RESPONSE_EVENT_FAKE_DATA = -304;
	}
}

/// <summary>
/// Form field names for requests; OS and DEVICE_TOKEN carry the same text as the fields posted by
/// ECPNManager.StoreDeviceID.
/// </summary>
public class ServerRequestKeys
{
	public static readonly string KEY = "key" ;
	public static readonly string USER_ID = "user_id" ;
	public static readonly string TIME = "time" ;
	public static readonly string IS_SANDBOX = "is_sandbox" ;
	
	//端末ＯＳ種別
	public static readonly string OS = "os" ;
	public static readonly string ACCESS_TOKEN = "access_token" ;
	
	//アプリケーションのデータベースバージョン
	public static readonly string SDK_VER = "sdkver";
	//お知らせ範囲
	public static readonly string RANGE = "range" ;
	
	//レシート
	public static readonly string RECEIPT = "receipt" ;
	
	public static readonly string DEVICE_TOKEN = "device_token" ;
	public static readonly string IS_USE_NOTI = "is_use_noti" ;
	
	public static readonly string ID = "id" ;
	
	public static readonly string SIGNED_DATA = "signed_data" ;
	public static readonly string SIGNATURE = "signature" ;
	public static readonly string PUBLIC_KEY_BASE64 = "public_key_base64" ;
	
	public static readonly string DATA = "data" ;
	
	public static readonly string EVENT_ID = "event_id" ;
	public static readonly string R2G = "r2g" ;
}

/// <summary>
/// Keys read from response JSON. Some differ from their request counterparts or share their text:
/// EVENT_ID here is "id" while the request key is "event_id", and UNREGIST_USER_ID has the same
/// "user_id" text as ServerRequestKeys.USER_ID.
/// </summary>
public class ResponseJsonKeys
{
	public static readonly string STATUS = "status" ;
	public static readonly string LIST = "list";
	public static readonly string VERSION = "version";
	public static readonly string APP_EVENTS = "app_events";
	public static readonly string NOTICE = "notice";
	public static readonly string RANGE = "range";
	public static readonly string SEED = "seed";
	
	public static readonly string MSG = "msg";
	
	public static readonly string SERVER_CHECK = "serverCheck" ;

	public static readonly string SYS_NOTICE = "sys_notice";
	public static readonly string BLOG_URL = "blog_url";
	
	//ユーザ新規登録時に返却される固有値
	public static readonly string UNREGIST_USER_ID = "user_id";
	//イベントID
	public static readonly string EVENT_ID = "id";
	//ユーザ登録日時
	public static readonly string REG_DATE = "reg_date";
	
	public static readonly string FREE_CHARGE = "free_charge";
	public static readonly string BSERVER_IP = "bserver_ip";
	public static readonly string SECURE_KEY = "secure_key";
	
	public static readonly string SPOT_EVENT = "spot_event";
	public static readonly string CODE = "code";
	
	public static readonly string CHECK_TERMINATE = "terminate";
}
