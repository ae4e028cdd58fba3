/*
 * Runs the startup sequence of the login screen and then loads the first scene. Awake wires up the
 * terms panel and labels, and StartProcess queues a fixed list of steps that NextProcess runs one
 * at a time. Most steps make an asynchronous server or Facebook call and hand control back by
 * calling NextProcess from the callback, so a step that never calls it stops the sequence at that
 * point. When the queue is empty, the method whose name is held in mStartScene is invoked after
 * one second. Server replies are read with SimpleJSON and copied into the shared GameData,
 * GameDataHandler and UserData state.
 */
using Facebook;
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoginView : ViewBase, ViewEventHandler.IViewEventListener
{
	private NativeManager mAndroidNativeManager;
	private ServerProcess mServerProcess;
	private ECPNManager mECPNManager;
	private GameDataHandler mGameDataHandler;
	private GameObject mProvision;
	private UILabel mStateText;
	private Action mKakaoReCallFuc;
	private UISpriteAnimation mLoading;
	private WebViewObject mWebViewObject;
	/// <summary>
	/// Name of the method invoked once every step has finished. OnLogin sets it to "GoTuto" only
	/// when there is neither a Facebook login nor a stored guest id.
	/// </summary>
	private string mStartScene = "GoLobby";
	/// <summary>
	/// Queue of pending startup steps. NextProcess takes from the front, so steps run in the order
	/// StartProcess adds them.
	/// </summary>
	private List<Action> mProcessList = new List<Action>();

	public LoginView()
	{
	}

	private void Awake()
	{
		AppSetting.Log("Start Login");
		GameData.RewardData.Init();
		UserData.Instance.Init();
		NativeManager.instance.SetLocale();
		NativeManager.instance.SetLanguage();
		EventManager.instance.Init();
		// The StringTable lookups below, for the state label and the provision labels, depend on
		// this language setting having run first.
		StringTable.Setting(GameData.GameInfo.SELECTED_LANGUAGE);
		GameData.GameTable.LoadTableData();
		this.mServerProcess = ServerProcess.Instance;
		this.mGameDataHandler = GameDataHandler.instance;
		this.mECPNManager = UnityEngine.Object.FindObjectOfType<ECPNManager>();
		this.mProvision = ((Transform)base.transform.FindChild("Provision")).gameObject;
		// The toggle and button wiring that follows names its handlers by string, so renaming
		// OnCheckGameProvision, OnCheckPrivateProvision, OnShowGameProvision or
		// OnShowPrivateProvision breaks the link without a compile error.
		this.mStateText = ((Transform)base.transform.Find("StateText")).GetComponent<UILabel>();
		((Transform)this.mProvision.transform.FindChild("Toggle_CheckGameProvision")).GetComponent<UIToggle>().onChange.Add(new EventDelegate(this, "OnCheckGameProvision"));
		((Transform)this.mProvision.transform.FindChild("Toggle_CheckPrivateProvision")).GetComponent<UIToggle>().onChange.Add(new EventDelegate(this, "OnCheckPrivateProvision"));
		((Transform)this.mProvision.transform.FindChild("Btn_ShowGameProvision")).GetComponent<UIButtonMessage>().target = base.gameObject;
		((Transform)this.mProvision.transform.FindChild("Btn_ShowGameProvision")).GetComponent<UIButtonMessage>().functionName = "OnShowGameProvision";
		((Transform)this.mProvision.transform.FindChild("Btn_ShowPrivateProvision")).GetComponent<UIButtonMessage>().target = base.gameObject;
		((Transform)this.mProvision.transform.FindChild("Btn_ShowPrivateProvision")).GetComponent<UIButtonMessage>().functionName = "OnShowPrivateProvision";
		this.mWebViewObject = ((Transform)base.transform.Find("WebViewObject")).GetComponent<WebViewObject>();
		this.mLoading = ((Transform)base.transform.FindChild("Loading")).GetComponent<UISpriteAnimation>();
		this.mWebViewObject.SetBottomBar(false);
		((Transform)this.mProvision.transform.FindChild("Label_title_0")).GetComponent<UILabel>().text = StringTable.PROVISION_TITLE_0;
		((Transform)this.mProvision.transform.FindChild("Label_title_1")).GetComponent<UILabel>().text = StringTable.PROVISION_TITLE_1;
		((Transform)this.mProvision.transform.FindChild("Label_agree_0")).GetComponent<UILabel>().text = StringTable.PROVISION_AGREE;
		((Transform)this.mProvision.transform.FindChild("Label_agree_1")).GetComponent<UILabel>().text = StringTable.PROVISION_AGREE;
		// The terms panel starts hidden. No method in this class activates it, and CheckProvision
		// hides it once both boxes are checked.
		this.mProvision.SetActive(false);
		((Component)this.mStateText).gameObject.SetActive(true);
		((Component)this.mLoading).gameObject.SetActive(true);
		this.mLoading.Reset();
		// Empties the queue so that StartProcess adds each step exactly once.
		this.mProcessList.Clear();
		this.StartProcess();
	}

	private void Start()
	{
		ViewManager.Instance().FadeScreen(false, null, string.Empty);
	}

	private void Update()
	{
		// Handles the Back key in priority order. An open webview is closed first. If no message
		// box is showing, a quit prompt appears whose confirm button calls Application.Quit. If a
		// box is already open, a second press hides it.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (this.mWebViewObject != null && this.mWebViewObject.IsVisible)
			{
				this.CloseWebview();
			}
			else if (!ViewManager.Instance().isVisibleMessageBox())
			{
				ViewManager.Instance().ShowMessagePopup(MessageTitleType.NOTICE, MessageButtonType.OK_CANCEL, StringTable.EXIT_MESSAGE_LOBBY);
				ViewManager.Instance().SetMethod(new Action(Application.Quit), null);
			}
			else
			{
				ViewManager.Instance().HideMessage();
			}
		}
	}

	public override void OnUpdate()
	{
	}

	public override void OnUpdate(int flag, object[] param)
	{
	}

	protected override void CloseView()
	{
	}

	public void OnViewEvent(ViewEventHandler.EventType type, object[] param)
	{
	}

	/// <summary>
	/// Also used by name as the close callback for the notice webview opened in CheckServerProcess.
	/// </summary>
	public void CloseWebview()
	{
		Util.CloseWebview(this.mWebViewObject);
		ViewManager.Instance().HideMessage();
	}

	/// <summary>
	/// The step is removed before it runs, so a step that calls NextProcess synchronously moves on
	/// to the following step instead of repeating itself; AttendanceProcess does this for guests.
	/// With the queue empty, MonoBehaviour.Invoke calls the method named in mStartScene, for
	/// example "GoLobby", after 1 second.
	/// </summary>
	private void NextProcess()
	{
		if (this.mProcessList.Count > 0)
		{
			Action action = this.mProcessList[0];
			this.mProcessList.RemoveAt(0);
			action.Invoke();
		}
		else
		{
			this.mStateText.text = StringTable.STATE_LOAD_FINISH;
			base.Invoke(this.mStartScene, 1f);
		}
	}

	/// <summary>
	/// The order matters. OnLogin reads FB.IsLoggedIn after the Facebook step has run, and the
	/// later data and attendance steps run only after login.
	/// </summary>
	private void StartProcess()
	{
		this.mStateText.text = StringTable.STATE_LOAD_GAMEDATA_LOADING;
		this.mAndroidNativeManager = NativeManager.instance;
		this.mAndroidNativeManager.InitializePurchase("YOUR_GOOGLE_PLAY_LICENSE_KEY");
		this.mProcessList.Add(new Action(this.CheckServerProcess));
		this.mProcessList.Add(new Action(this.CheckFacebookAuthProcess));
		this.mProcessList.Add(new Action(this.LoginProcess));
		this.mProcessList.Add(new Action(this.ServerDataLoadProcess));
		this.mProcessList.Add(new Action(this.ApplyUserDataProcess));
		this.mProcessList.Add(new Action(this.PlayUpdateDataProcess));
		this.mProcessList.Add(new Action(this.RewardInfoProcess));
		this.mProcessList.Add(new Action(this.AttendanceProcess));
		this.mProcessList.Add(new Action(this.SpotEventProcess));
		this.NextProcess();
	}

	private void CheckDeviceTokenProcess()
	{
		AppSetting.Log("LoginView CheckDeviceTokenProcess");
		this.mECPNManager.RequestDeviceToken(new Action(this.NextProcess));
	}

	/// <summary>
	/// Makes a single GameNotification request. requestCallback handles maintenance and version
	/// checks, and onCheckNotice then stores the notice data and continues the sequence.
	/// </summary>
	private void CheckServerProcess()
	{
		AppSetting.Log("LoginView CheckServerProcess");
		this.mStateText.text = StringTable.STATE_LOAD_GAMEDATA_LOADING2;
		Action<JSONNode> onCheckNotice = ((JSONNode root) =>
		{
			// SYS_NOTICE is a pair: a flag at index 0 and a URL at index 1. Flag 1 opens the URL
			// in a webview, but the sequence continues whether or not the webview is shown.
			int num = root[ResponseJsonKeys.LIST][ResponseJsonKeys.SYS_NOTICE][0].AsInt;
			string value = root[ResponseJsonKeys.LIST][ResponseJsonKeys.SYS_NOTICE][1].Value;
			if (num == 1)
			{
				Util.ShowWebview(this.mWebViewObject, value, true, base.gameObject, "CloseWebview");
			}
			int num2 = root[ResponseJsonKeys.LIST][ResponseJsonKeys.APP_EVENTS].Count;
			this.mGameDataHandler.mNoticeData.mEventNoticeUrlSets.Clear();
			// Each APP_EVENTS entry is a pair of an image URL and a click URL, and a pair with
			// either side empty is skipped. The list is cleared first, so running this again does
			// not duplicate entries.
			for (int i = 0; i < num2; i++)
			{
				string value2 = root[ResponseJsonKeys.LIST][ResponseJsonKeys.APP_EVENTS][i][0].Value;
				string value3 = root[ResponseJsonKeys.LIST][ResponseJsonKeys.APP_EVENTS][i][1].Value;
				if (!string.IsNullOrEmpty(value2) && !string.IsNullOrEmpty(value3))
				{
					GameData.GameNoticeData.itemSet itemSet = new GameData.GameNoticeData.itemSet();
					itemSet.url = value2;
					itemSet.clickUrl = value3;
					this.mGameDataHandler.mNoticeData.mEventNoticeUrlSets.Add(itemSet);
				}
			}
			string value4 = root[ResponseJsonKeys.LIST][ResponseJsonKeys.BLOG_URL].Value;
			this.mGameDataHandler.mNoticeData.mBlogUrl = value4;
			this.NextProcess();
		});
		Action<JSONNode> requestCallback = ((JSONNode root) =>
		{
			// A SERVER_CHECK flag of 1 shows the server's message and quits on confirm. The return
			// skips NextProcess, so the sequence halts here.
			int asInt = root[ResponseJsonKeys.LIST][ResponseJsonKeys.SERVER_CHECK][0].AsInt;
			if (asInt == 1)
			{
				ViewManager.Instance().ShowMessagePopup(root[ResponseJsonKeys.LIST][ResponseJsonKeys.SERVER_CHECK][1].Value);
				ViewManager.Instance().SetMethod(new Action(Application.Quit), null);
				return;
			}
			// VERSION holds the latest version string, the market URL and the iOS URL, in that
			// order.
			string value = root[ResponseJsonKeys.LIST][ResponseJsonKeys.VERSION][0].Value;
			string value2 = root[ResponseJsonKeys.LIST][ResponseJsonKeys.VERSION][1].Value;
			string value3 = root[ResponseJsonKeys.LIST][ResponseJsonKeys.VERSION][2].Value;
			GameData.GameInfo.MARKET_URL = value2;
			GameData.GameInfo.IOS_URL = value3;
			Version appVersion = new Version("3.0.0");
			Version version = new Version(value);
			int num = appVersion.CompareTo(version);
			// The server version is compared with the fixed app version 3.0.0. For example,
			// "4.0.0" is a major update: both buttons open the market and the sequence stops.
			// "3.1.0" is a minor update: OK opens the market and Cancel continues through
			// onCheckNotice. "3.0.5" or "2.9.0" continue straight away.
			if (version.Major > appVersion.Major)
			{
				ViewManager.Instance().ShowMessagePopup(MessageTitleType.NOTICE, MessageButtonType.OK, StringTable.UPGRADE_VERSION_MAJOR_MESSAGE);
				ViewManager.Instance().SetMethod(delegate
				{
					this.GoMarket();
				}, delegate
				{
					this.GoMarket();
				});
			}
			else if (version.Major == appVersion.Major && version.Minor > appVersion.Minor)
			{
				ViewManager.Instance().ShowMessagePopup(MessageTitleType.NOTICE, MessageButtonType.OK_CANCEL, StringTable.UPGRADE_VERSION_MINOR_MESSAGE);
				ViewManager.Instance().SetMethod(delegate
				{
					this.GoMarket();
				}, delegate
				{
					onCheckNotice.Invoke(root);
				});
			}
			else
			{
				onCheckNotice.Invoke(root);
			}
		});
		ServerProcess.Instance.GameNotification(requestCallback);
	}

	/// <summary>
	/// Initialises the Facebook SDK only if needed; both paths end in OnFacebookInitComplete.
	/// </summary>
	private void CheckFacebookAuthProcess()
	{
		AppSetting.Log("LoginView CheckFacebookAuthProcess");
		if (FB.IsInitialized)
		{
			this.OnFacebookInitComplete();
		}
		else
		{
			FB.Init(new InitDelegate(this.OnFacebookInitComplete), null, null);
		}
	}

	private void OnFacebookInitComplete()
	{
		AppSetting.Log("LoginView OnFacebookIenitComplete: " + FB.IsLoggedIn);
		FB.OnInitComplete = null;
		// When logged in, posts the user's mBingo value as a score, then loads Facebook data
		// whatever the result, and that load continues the sequence. When not logged in, the
		// sequence continues at once.
		if (FB.IsLoggedIn)
		{
			this.mStateText.text = StringTable.STATE_LOAD_FACEBOOK_DATA;
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary["score"] = UserData.Instance.mBingo.ToString();
			FB.API("/me/scores", HttpMethod.POST, delegate(FBResult result)
			{
				UserData.Instance.LoadFacebookData(new Action(this.NextProcess));
			}, dictionary);
		}
		else
		{
			this.NextProcess();
		}
	}

	private void LoginProcess()
	{
		AppSetting.Log("LoginView LoginProcess");
		ServerProcess.Instance.AuthInit(new Action(this.OnLogin));
	}

	/// <summary>
	/// Picks one of three logins. A Facebook user logs in with type 0 and then loads rank data. A
	/// stored guest id logs in with type 1. Otherwise a new guest is created.
	/// </summary>
	private void OnLogin()
	{
		AppSetting.Log("LoginView OnLogin");
		this.mStateText.text = StringTable.STATE_LOGIN_SERVER;
		if (FB.IsLoggedIn)
		{
			Action onLogin = delegate
			{
				UserData.Instance.LoadTotalRankData(new Action(this.NextProcess));
			};
			UserData.Instance.SendLogin(FB.UserId, 0, 0, onLogin);
		}
		else if (UserData.Instance.LocalGuestId != string.Empty)
		{
			UserData.Instance.SendLogin(UserData.Instance.LocalGuestId, 1, 0, new Action(this.NextProcess));
		}
		else
		{
			UserData.Instance.SendJoinGuest(new Action(this.NextProcess));
		}
		// Uses the same state the login choice was based on, so only a first-time guest with no
		// Facebook login is sent to the tutorial scene.
		if (FB.IsLoggedIn || UserData.Instance.LocalGuestId != string.Empty)
		{
			this.mStartScene = "GoLobby";
		}
		else
		{
			this.mStartScene = "GoTuto";
		}
	}

	private void ServerDataLoadProcess()
	{
		AppSetting.Log("LoginView ServerDataLoadProcess");
		this.mStateText.text = StringTable.STATE_LOAD_SERVER_DATA;
		this.ServerRequestGameSubsetInfo();
	}

	private void ServerRequestGameSubsetInfo()
	{
		ServerProcess.Instance.GameSubsetInfo(new Action<JSONNode>(this.OnServerRequestGameSubsetInfo));
	}

	/// <summary>
	/// Copies session values from the response into shared state. The first three FREE_CHARGE
	/// entries go to mT, mW and mO, in that order.
	/// </summary>
	private void OnServerRequestGameSubsetInfo(JSONNode root)
	{
		GameData.GameInfo.SECURE_KEY = root[ResponseJsonKeys.LIST][ResponseJsonKeys.SECURE_KEY].Value;
		GameData.GameInfo.BSERVER_IP = root[ResponseJsonKeys.LIST][ResponseJsonKeys.BSERVER_IP].Value;
		JSONArray asArray = root[ResponseJsonKeys.LIST][ResponseJsonKeys.FREE_CHARGE].AsArray;
		this.mGameDataHandler.mInGameInfo.mT = asArray[0].AsInt;
		this.mGameDataHandler.mInGameInfo.mW = asArray[1].AsInt;
		this.mGameDataHandler.mInGameInfo.mO = asArray[2].AsInt;
		// When the response carries a verify value other than 1, an error box is shown, both
		// buttons quit the app, and the sequence halts.
		if (root[ResponseJsonKeys.LIST]["verify"] != null)
		{
			int asInt = root[ResponseJsonKeys.LIST]["verify"].AsInt;
			if (asInt != 1)
			{
				ViewManager.Instance().ShowMessagePopup(MessageTitleType.ERROR, MessageButtonType.OK, "verify error");
				ViewManager.Instance().SetMethod(new Action(Application.Quit), new Action(Application.Quit));
				return;
			}
		}
		string value = root[ResponseJsonKeys.LIST]["cooltime"][0].Value;
		string value2 = root[ResponseJsonKeys.LIST]["cooltime"][1].Value;
		string value3 = root[ResponseJsonKeys.LIST]["cooltime"][2].Value;
		string value4 = root[ResponseJsonKeys.LIST]["atttime"][0].Value;
		string value5 = root[ResponseJsonKeys.LIST]["atttime"][1].Value;
		string value6 = root[ResponseJsonKeys.LIST]["atttime"][2].Value;
		// Each cooltime entry is a string of numbers joined by '_', and entry i fills row i of the
		// table. For example, "1.5_2_3" sets [i,0]=1.5, [i,1]=2 and [i,2]=3.
		JSONArray asArray2 = root[ResponseJsonKeys.LIST]["cooltime"].AsArray;
		for (int i = 0; i < asArray2.Count; i++)
		{
			string[] array = asArray2[i].Value.Split(new char[]
			{
				'_'
			});
			for (int j = 0; j < array.Length; j++)
			{
				GameData.GameInfo.ITEM_COOLTIME[i, j] = float.Parse(array[j]);
			}
		}
		// Fills ITEM_ATTACKTIME from the atttime entries in the same way.
		JSONArray asArray3 = root[ResponseJsonKeys.LIST]["atttime"].AsArray;
		for (int k = 0; k < asArray3.Count; k++)
		{
			string[] array2 = asArray3[k].Value.Split(new char[]
			{
				'_'
			});
			for (int l = 0; l < array2.Length; l++)
			{
				GameData.GameInfo.ITEM_ATTACKTIME[k, l] = float.Parse(array2[l]);
			}
		}
		// Reads the invite, message-send and heart-regeneration intervals from the ticket object.
		UserData.Instance.mInvitationInterval = root[ResponseJsonKeys.LIST]["ticket"]["invite_time"].AsInt;
		UserData.Instance.mGameMessageInterval = root[ResponseJsonKeys.LIST]["ticket"]["send_time"].AsInt;
		UserData.Instance.mHeartRegenInterval = root[ResponseJsonKeys.LIST]["ticket"]["charge_time"].AsInt;
		GameData.GameInfo.EVENT_VERSION = (string)root[ResponseJsonKeys.LIST]["evt_version"];
		// SPOT_EVENT is read by fixed position. Index 0 is the flag (1 means an event exists),
		// followed by id, title, message, type, start time, end time, reward type and reward
		// count.
		JSONArray asArray4 = root[ResponseJsonKeys.LIST][ResponseJsonKeys.SPOT_EVENT].AsArray;
		this.mGameDataHandler.mSpotEventInfo.hasEvent = ((asArray4[0].AsInt != 1) ? false : true);
		this.mGameDataHandler.mSpotEventInfo.eventId = asArray4[1].Value;
		this.mGameDataHandler.mSpotEventInfo.title = asArray4[2].Value;
		this.mGameDataHandler.mSpotEventInfo.message = asArray4[3].Value;
		this.mGameDataHandler.mSpotEventInfo.eventType = asArray4[4].AsInt;
		this.mGameDataHandler.mSpotEventInfo.eventStartTime = asArray4[5].Value;
		this.mGameDataHandler.mSpotEventInfo.eventEndTime = asArray4[6].Value;
		this.mGameDataHandler.mSpotEventInfo.rewardType = asArray4[7].AsInt;
		this.mGameDataHandler.mSpotEventInfo.rewardCount = asArray4[8].AsInt;
		this.NextProcess();
	}

	private void ApplyUserDataProcess()
	{
		AppSetting.Log("LoginView TicketCountingProcess");
		// Sends the current ticket count and continues when the send completes.
		UserData.Instance.SendTicket(UserData.Instance.mTicket, new Action(this.NextProcess));
	}

	private void PlayUpdateDataProcess()
	{
		AppSetting.Log("LoginView PlayUpdateDataProcess");
		UserData.Instance.PlayUpdateData(new Action(this.NextProcess));
	}

	private void RewardInfoProcess()
	{
		AppSetting.Log("LoginView RewardInfoProcess");
		UserData.Instance.SetRewardInfo(new Action(this.NextProcess));
	}

	/// <summary>
	/// Guests skip attendance and continue synchronously.
	/// </summary>
	private void AttendanceProcess()
	{
		AppSetting.Log("LoginView AttendanceProcess");
		if (!UserData.Instance.IsGuest)
		{
			UserData.Instance.SetAttendance(new Action(this.NextProcess));
		}
		else
		{
			this.NextProcess();
		}
	}

	private void SpotEventProcess()
	{
		AppSetting.Log("LoginView SpotEventProcess");
		UserData.Instance.SetSpotEvent(new Action(this.NextProcess));
	}

	private void GoMarket()
	{
		Application.OpenURL(GameData.GameInfo.MARKET_URL);
	}

	/// <summary>
	/// Both toggle handlers make the same check, so the panel closes only after both boxes are
	/// checked, whichever is checked last.
	/// </summary>
	private void OnCheckGameProvision()
	{
		if (this.IsAgreeAll())
		{
			base.StartCoroutine(this.CheckProvision());
		}
	}

	private void OnCheckPrivateProvision()
	{
		if (this.IsAgreeAll())
		{
			base.StartCoroutine(this.CheckProvision());
		}
	}

	private bool IsAgreeAll()
	{
		bool value = ((Transform)this.mProvision.transform.FindChild("Toggle_CheckGameProvision")).GetComponent<UIToggle>().value;
		bool value2 = ((Transform)this.mProvision.transform.FindChild("Toggle_CheckPrivateProvision")).GetComponent<UIToggle>().value;
		return value && value2;
	}

	/// <summary>
	/// After a 0.4 s pause, stores show_my_info = 1 in the encrypted prefs on the first agreement
	/// only, then hides the terms panel.
	/// </summary>
	public IEnumerator CheckProvision()
	{
		yield return new WaitForSeconds(0.4f);
		if (!this.mGameDataHandler.mUserInfo.mEncryptPlayPrefs.HasKey("show_my_info"))
		{
			this.mGameDataHandler.mUserInfo.mEncryptPlayPrefs.SetInt("show_my_info", 1);
		}
		this.mProvision.gameObject.SetActive(false);
		yield break;
	}

	/// <summary>
	/// Opens the terms page in the webview without a close callback, so the Back key in Update is
	/// what closes it.
	/// </summary>
	private void OnShowGameProvision()
	{
		Util.ShowWebview(this.mWebViewObject, "http://bingo-terms.example/private/web/provision.html", false, null, null);
	}

	private void OnShowPrivateProvision()
	{
		Util.ShowWebview(this.mWebViewObject, "http://bingo-terms.example/private/web/private.html", false, null, null);
	}

	protected override ViewBase.VisibleFlag GetInitialVisible()
	{
		return ViewBase.VisibleFlag.VISIBLE;
	}

	/// <summary>
	/// Reached only by name from NextProcess through mStartScene, so renaming it breaks the scene
	/// change.
	/// </summary>
	private void GoLobby()
	{
		AppSetting.Log("LoginView GoLobby");
		ViewManager.Instance().AsyncLoadScene("Main");
	}

	/// <summary>
	/// Also reached by name through mStartScene, so it must keep the name "GoTuto".
	/// </summary>
	private void GoTuto()
	{
		AppSetting.Log("LoginView GoTuto");
		ViewManager.Instance().AsyncLoadScene("TutoMain");
	}
}
