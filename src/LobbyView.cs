/*
 * Drives the lobby screen: Awake looks up the popups, menu and user-info widgets once and wires
 * their buttons to the handlers below, and OnEnable reruns Initialize each time the view is shown.
 * Startup and refresh work runs as a queue of steps in mProcessList, each ending in a call to
 * NextProcess, and the reward step drains the shared RewardData popup list one popup at a time
 * before the queue moves on. The game-ready popup collects a ticket count and room level, saves
 * both, checks a server value through OnCheckProb and then sends a quick-join message. Server
 * results come back through OnUpdate flags 101 and 104, which open the GameRoom child view, and a
 * once-a-second invoke keeps the ticket timer in step with server time.
 */
using UnityEngine;
using GameData;

public class LobbyView : ViewBase, ViewEventHandler.IViewEventListener
{
	//lobby view
	private GameObject mUserInfo;
	private GameObject mGameReadyPopup;

	/// <summary>
	/// Shown from the reward popup chain; it is handed NextRewardPopup so closing it moves on to
	/// the next queued popup.
	/// </summary>
	private AttendancePopup mAttendancePopup;
	private GotchaPopup mGotchaPopup;

	/// <summary>
	/// Menu bar under "NotChild"; OnUpdate flag 4 shows it and flag 5 hides it, together with the
	/// gotcha button.
	/// </summary>
	private GameObject mMenu = null;

	/// <summary>
	/// Ticket widgets: SetUserInfo and CheckTicketTime show either the countdown label or the max
	/// marker, never both.
	/// </summary>
	private UILabel mTicketCount;
	private UILabel mTicketTimer;
	private GameObject mTicketMax;
	private UILabel mCoinCount;

	/// <summary>
	/// Ticket count picked in the game-ready popup. It starts at -1, which IsSelectedTicket treats
	/// as none; OnTicket sets it to 1 or 2.
	/// </summary>
	private int mSelectedTicket = -1;

	/// <summary>
	/// Callback run once by OnConfirmMessage_OK_CANCEL and cleared by it or by OnCancelMessage.
	/// </summary>
	private System.Action mOnRecallFunc = null;
	
	/// <summary>
	/// Pending startup or refresh steps, run front first by NextProcess. Each step must end by
	/// calling NextProcess itself, directly or through a server callback, or the chain stops and
	/// the loading indicator stays as that step left it.
	/// </summary>
	private System.Collections.Generic.List<System.Action> mProcessList = new System.Collections.Generic.List<System.Action>();
	
	private void Awake()
	{
		// Lookups are by child path, so renaming a child in the hierarchy makes FindChild return
		// null and the chained call throw here.
		mGameReadyPopup = transform.FindChild("Popup_GameReady").gameObject;
		mAttendancePopup = transform.FindChild("Popup_Attendance").GetComponent<AttendancePopup>();
		mGotchaPopup = transform.FindChild("Popup_Gotcha").GetComponent<GotchaPopup>();
		
		mMenu = transform.FindChild("NotChild/Menu").gameObject;
		mUserInfo = transform.FindChild("NotChild/UserInfo").gameObject;
		
		mTicketTimer = mUserInfo.transform.FindChild("TicketTimer").GetComponent<UILabel>();
		mTicketCount = mUserInfo.transform.FindChild("Ticket").GetComponent<UILabel>();
		mTicketMax = mUserInfo.transform.FindChild("TicketTimer_max").gameObject;
		mCoinCount = mUserInfo.transform.FindChild("Coin").GetComponent<UILabel>();
		
		// UIButtonMessage buttons call their handler by name on this object, so the strings must
		// match the public method names below exactly.
		UIButtonMessage button =  mMenu.transform.FindChild("Btn_GameReady").GetComponent<UIButtonMessage>();
		button.target = this.gameObject;
		button.functionName = "OnClickGameReady";
		
		mMenu.transform.FindChild("Label_LobbyRoom").GetComponent<UILabel>().text = StringTable.LOBBY_MENU_LOBBYROOM;

		button = mMenu.transform.FindChild("Btn_LobbyRoom").GetComponent<UIButtonMessage>();
		button.target = this.gameObject;
		button.functionName = "OnClickLobbyRoom";
		
		mMenu.transform.FindChild("Label_Message").GetComponent<UILabel>().text = StringTable.LOBBY_MENU_MESSAGE;
		
		button = mMenu.transform.FindChild("Btn_Message").GetComponent<UIButtonMessage>();
		button.target = this.gameObject;
		button.functionName = "OnClickMessageView";
		
		mMenu.transform.FindChild("Label_Option").GetComponent<UILabel>().text = StringTable.LOBBY_MENU_OPTION;
		button = mMenu.transform.FindChild("Btn_Option").GetComponent<UIButtonMessage>();
		button.target = this.gameObject;
		button.functionName = "OnClickOption";
		
		mMenu.transform.FindChild("Label_Store").GetComponent<UILabel>().text = StringTable.LOBBY_MENU_STORE;
		button = mMenu.transform.FindChild("Btn_Store").GetComponent<UIButtonMessage>();
		button.target = this.gameObject;
		button.functionName = "OnClickStore";

		button = transform.FindChild("Btn_Gotcha").GetComponent<UIButtonMessage>();
		button.target = gameObject;
		button.functionName = "OnClickGotcha";
					
		button = mGameReadyPopup.transform.FindChild("Btn_JoinRoom").GetComponent<UIButtonMessage>();
		button.target = this.gameObject;
		button.functionName = "OnClickJoinRoom";

		button = mGameReadyPopup.transform.FindChild("Btn_Stamp").GetComponent<UIButtonMessage>();
		button.target = this.gameObject;
		button.functionName = "OnClickChangeStamp";
		
		// Difficulty and ticket buttons use UIButton onClick delegates instead; these also name
		// their handler by string.
		UIButton button2 = mGameReadyPopup.transform.FindChild("Btn_Easy").GetComponent<UIButton>();
		button2.onClick.Add(new EventDelegate(this, "OnClickEasy"));
		
		button2 = mGameReadyPopup.transform.FindChild("Btn_Normal").GetComponent<UIButton>();
		button2.onClick.Add(new EventDelegate(this, "OnClickNormal"));
		
		button2 = mGameReadyPopup.transform.FindChild("Btn_Hard").GetComponent<UIButton>();
		button2.onClick.Add(new EventDelegate(this, "OnClickHard"));

		button2 = mGameReadyPopup.transform.FindChild("Btn_Ticket0").GetComponent<UIButton>();
		button2.onClick.Add(new EventDelegate(this, "OnClickTicketOne"));
		
		button2 = mGameReadyPopup.transform.FindChild("Btn_Ticket1").GetComponent<UIButton>();
		button2.onClick.Add(new EventDelegate(this, "OnClickTicketTwo"));
		
		// Registers for OnViewEvent; network errors are handled only while this view and the
		// game-ready popup are active.
		ViewEventHandler.instance.AddListener(this);

		transform.FindChild("NotChild/UserInfo/Btn_Back").gameObject.SetActive(true);
		
		MobileAdManager.instance.Init();
		// Runs once at creation; the free badge on the gotcha button is set in the callback that
		// AdtimeCheck is given.
		CheckAvailableAd();
	}

	/// <summary>
	/// Shows the "Free" child of the gotcha button when MobileAdManager reports an ad available and
	/// hides it otherwise, deciding inside the callback so the flag is read when AdtimeCheck calls
	/// back.
	/// </summary>
	public void CheckAvailableAd()
	{
		System.Action recallFunc = () => {
			if (MobileAdManager.instance.bAvailable) {
				transform.FindChild("Btn_Gotcha").FindChild("Free").gameObject.SetActive(true);
			} else {
				transform.FindChild("Btn_Gotcha").FindChild("Free").gameObject.SetActive(false);
			}
		};
		MobileAdManager.instance.AdtimeCheck(recallFunc);
	}
	
	/// <summary>
	/// Runs on every enable, not only the first, so the lobby resets its child view, music and
	/// process queue each time it returns.
	/// </summary>
	private void OnEnable()
	{
		Initialize();
	}
	
	private void Update()
	{
		// Escape toggles the exit prompt: with no message box open it asks to quit and binds
		// Application.Quit to confirm; with one open it just hides it.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// While the language popup from OptionView is open, Escape is left alone here.
			if(OptionView.IsShowLangePopup())
				return;

			if(!ViewManager.Instance().isVisibleMessageBox())
			{
				ViewManager.Instance().ShowMessagePopup(MessageTitleType.NOTICE, MessageButtonType.OK_CANCEL, StringTable.EXIT_MESSAGE_LOBBY);
				ViewManager.Instance().SetMethod(Application.Quit);
			}
			else
				ViewManager.Instance().HideMessage();
		}
	}
	
	/// <summary>
	/// Unity calls this with true when the app regains focus. If the player went to the market from
	/// the review offer (market flag set) and the server state is 1, the review reward is claimed
	/// now.
	/// </summary>
	private void OnApplicationFocus(bool flag)
	{
		AppSetting.Log("OnApplicationFocus: " + flag + ", " + GameData.RewardData.ReviewChanceMarketFlag + ", " + UserData.Instance.mReviewEventState);
		
		if(flag && GameData.RewardData.ReviewChanceMarketFlag && UserData.Instance.mReviewEventState == 1)
		{
			ReviewChanceRewardPopup ();
			return;
		}
	}

	/// <summary>
	/// Resets the lobby to its idle state and starts a one-step queue holding only the reward popup
	/// step; the full server refresh queue is built by OnUpdate flag 15.
	/// </summary>
	private void Initialize()
	{
		ViewManager.Instance().NetworkVisible(false);
		ViewManager.Instance().FadeScreen(false);

		ViewManager.Instance().ShowChildView("Lobby", "LobbyRoom");			
		ViewManager.Instance().GetChidVView ("LobbyRoom").GetComponent<LobbyRoomView>().Initialize();
		
		SetUserInfo();
		
		// Flag 4 makes the menu and gotcha button visible again.
		OnUpdate(4, null);
		
		SoundManager.Instance.AllStopFx();
		SoundManager.Instance.PlayBGM(SoundData.BGM_LOBBY);
		
		mMenu.transform.FindChild("Btn_GameReady").GetComponent<Animation>().Play("GameReady_Idle");
		
		// Clearing first drops any steps left from an earlier run so they cannot interleave with
		// this one.
		mProcessList.Clear();
		mProcessList.Add(RewardPopupProcess);
		
		NextProcess();
	}
	
	/// <summary>
	/// Pops and runs the first queued step. When the queue is empty it finishes the chain: hides
	/// loading, refreshes the message mark (13) and event mark (14), and redraws tickets and coins.
	/// </summary>
	private void NextProcess()
	{
		if(mProcessList.Count > 0)
		{
			System.Action action = mProcessList[0];
			mProcessList.RemoveAt(0);
			
			action();
		}
		else
		{
			ViewManager.Instance().ShowLoading(false);
			
			OnUpdate(13, null);
			OnUpdate(14, null);
			SetUserInfo();
		}
	}
	
	/// <summary>
	/// Queue step that refreshes play data on the server and continues the chain from its
	/// completion callback.
	/// </summary>
	private void PlayUpdateDataProcess()
	{
		ViewManager.Instance().ShowLoading(true);
		
		UserData.Instance.PlayUpdateData(NextProcess);
	}
	
	private void RewardInfoProcess()
	{
		ViewManager.Instance().ShowLoading(true);
		
		UserData.Instance.SetRewardInfo(NextProcess);
	}
	
	/// <summary>
	/// Guests skip the attendance request; the chain continues at once.
	/// </summary>
	private void AttendanceProcess()
	{
		ViewManager.Instance().ShowLoading(true);
		
		if(UserData.Instance.IsGuest)
			NextProcess();
		else
			UserData.Instance.SetAttendance(NextProcess);
	}

	private void SpotEventProcess()
	{
		ViewManager.Instance().ShowLoading(true);
		
		UserData.Instance.SetSpotEvent(NextProcess);
	}
	
	/// <summary>
	/// Queue step that adds the review-offer entry when it applies, then starts draining the popup
	/// list. State 0 with the check flag set adds the offer (type 3); state 1 adds the pending
	/// reward claim (type 4); any other state adds nothing.
	/// </summary>
	private void RewardPopupProcess()
	{
		ViewManager.Instance().ShowLoading(false);
		
		SetUserInfo();

		int reviewChanceState = UserData.Instance.mReviewEventState;
		
		AppSetting.Log("StartRewardPopup ReviewChanceState: " + reviewChanceState);
		
		if(GameData.RewardData.ReviewChanceCheckFlag && reviewChanceState == 0)
			GameData.RewardData.RewardPopupDataList.Add(new GameData.RewardPopupData(3, "i_s_3" ,StringTable.REVIEW_CHANCE_MESSAGE));
		else if(reviewChanceState == 1)
			GameData.RewardData.RewardPopupDataList.Add(new GameData.RewardPopupData(4, string.Empty, string.Empty));
		
		NextRewardPopup();
	}
	
	/// <summary>
	/// Removes and shows the first queued popup. Every popup path finishes by calling this method
	/// again, so popups appear one after another; an empty list hands control back to NextProcess.
	/// Types 0 to 5 map to notice, reward, attendance, review offer, review reward and a plain
	/// notice.
	/// </summary>
	private void NextRewardPopup()
	{
		if(GameData.RewardData.RewardPopupDataList.Count > 0)
		{
			GameData.RewardPopupData data = GameData.RewardData.RewardPopupDataList[0];
			
			GameData.RewardData.RewardPopupDataList.RemoveAt(0);

			
			if(data.popupType == 0)
				NoticePopup(data);
			else if(data.popupType == 1)
				RewardPopup(data);
			else if(data.popupType == 2)
				AttendancePopup(data);
			else if(data.popupType == 3)
				ReviewChancePopup(data);
			else if(data.popupType == 4)
				ReviewChanceRewardPopup();
			else if(data.popupType == 5)
				TapjoyPopup(data);
		}
		else
			NextProcess();
	}
	
	private void NoticePopup(GameData.RewardPopupData data)
	{
		ViewManager.Instance().ShowMessagePopup(MessageTitleType.NOTICE, MessageButtonType.OK, data.message);
		// Both buttons of the box continue the chain, so dismissing it either way shows the next
		// popup.
		ViewManager.Instance().SetMethod(NextRewardPopup, NextRewardPopup);
	}
	
	private void RewardPopup(GameData.RewardPopupData data)
	{
		ViewManager.Instance().ShowRewardPopup(data.rewardType, data.message, true);
		ViewManager.Instance().SetMethod(NextRewardPopup, NextRewardPopup);
	}
	
	private void AttendancePopup(GameData.RewardPopupData data)
	{
		this.mAttendancePopup.ShowPopup(NextRewardPopup);
	}
	
	private void TapjoyPopup(GameData.RewardPopupData data)
	{
		ViewManager.Instance().ShowMessagePopup(MessageTitleType.NOTICE, MessageButtonType.OK, data.message);
		ViewManager.Instance().SetMethod(NextRewardPopup, NextRewardPopup);
	}
	
	private void ReviewChancePopup(GameData.RewardPopupData data)
	{
		AppSetting.Log("ReviewChangePopup");
		ViewManager.Instance().ShowMessagePopup(MessageTitleType.REVIEW_CHANCE, MessageButtonType.OK_CANCEL, data.message);
		// Confirm starts the review flow; cancel clears both review flags and moves on to the next
		// popup.
		ViewManager.Instance().SetMethod(OnConfirmReviewChance, OnCancelReviewChance);
	}
	
	/// <summary>
	/// Claims the review reward by sending state 2. Clearing the market flag first stops a later
	/// focus event from claiming it again.
	/// </summary>
	private void ReviewChanceRewardPopup()
	{
		AppSetting.Log("OnRewardReviewChance");
		ViewManager.Instance().ShowLoading(true);

		GameData.RewardData.ReviewChanceMarketFlag = false;//정상적으로 마켓에 왔다면
		
		UserData.Instance.SendReviewEventState(2, ReviewChanceRewardUpdateUserComplete, ReviewChanceUpdateUserError);
	}
	
	/// <summary>
	/// After state 2 is stored, shows the reward and resumes the popup chain from either button.
	/// </summary>
	private void ReviewChanceRewardUpdateUserComplete()
	{
		ViewManager.Instance().ShowLoading(false);
		
		ViewManager.Instance().ShowRewardPopup("c", StringTable.REVIEW_CHANCE_REWARD_MESSAGE, true);
		ViewManager.Instance().SetMethod(NextRewardPopup, NextRewardPopup);
	}
	
	/// <summary>
	/// State 0 means the offer is still open, so it sends state 1; any other state means it was
	/// already taken, which shows the duplicate notice and clears both flags.
	/// </summary>
	private void OnConfirmReviewChance()
	{
		AppSetting.Log("OnConfirmReviewChance");

		if(UserData.Instance.mReviewEventState == 0)
			UserData.Instance.SendReviewEventState(1, ReviewChanceUpdateUserComplete, ReviewChanceUpdateUserError);
		else
		{
			ViewManager.Instance().ShowMessagePopup(MessageTitleType.NOTICE, MessageButtonType.OK, StringTable.REVIEW__DUPLICATED_REWARD_MESSAGE);
			
			GameData.RewardData.ReviewChanceCheckFlag = false;
			GameData.RewardData.ReviewChanceMarketFlag = false;
		}
	}
	
	/// <summary>
	/// Runs once state 1 is stored: sets the market flag that OnApplicationFocus checks, opens the
	/// market page and sends a reward of 500 of type "c".
	/// </summary>
	private void ReviewChanceUpdateUserComplete()
	{
		GameData.RewardData.ReviewChanceCheckFlag = false;
		GameData.RewardData.ReviewChanceMarketFlag = true;
		
		Application.OpenURL(GameData.GameInfo.MARKET_URL);
		
		GameData.RewardData.SendRewardData("c", 500, string.Empty, StringTable.MESSAGEBOX_REVIEW_CHANCE_REWARD_MESSAGE);
	}
	
	/// <summary>
	/// Shared error handler for both review requests; cancel ends the review flow.
	/// </summary>
	private void ReviewChanceUpdateUserError()
	{
		ViewManager.Instance().ShowLoading(false);
		ViewManager.Instance().ShowMessagePopup(MessageTitleType.NETWORK_ERROR, MessageButtonType.OK_CANCEL, StringTable.NETWORK_ERROR_RETRY_CANCEL_MESSAGE);
		// Confirming the network error retries the request that failed: state 1 (still 0 here) or the claim, state 2.
		ViewManager.Instance().SetMethod(UserData.Instance.mReviewEventState == 0 ? (System.Action)OnConfirmReviewChance : ReviewChanceRewardPopup, OnCancelReviewChance);
	}
	
	/// <summary>
	/// Clearing both flags keeps the offer from being queued again or claimed on the next focus
	/// event.
	/// </summary>
	private void OnCancelReviewChance()
	{
		AppSetting.Log("OnCancelReviewChance");
		
		GameData.RewardData.ReviewChanceCheckFlag = false;
		GameData.RewardData.ReviewChanceMarketFlag = false;
		
		NextRewardPopup();
	}
	
	#region ViewBase
	/// <summary>
	/// The lobby starts hidden; ViewManager shows it as needed.
	/// </summary>
	protected override VisibleFlag GetInitialVisible()
	{
		return VisibleFlag.INVISIBLE;
	}
	
	public override void OnUpdate()
	{
		
	}
	#endregion ViewBase
	
	#region ObserverBase
	/// <summary>
	/// Observer entry point; flag picks the action and param carries its data. Flags not listed
	/// here do nothing.
	/// </summary>
	public override void OnUpdate(int flag, params object[] param)
	{
		bool refreshFlag = true;
		
		switch(flag)
		{
		// Shows the lobby-room new mark when any event's stamp count in UserData has reached that
		// event's target, stopping at the first match.
		case 14:
			
			bool isVisibleMark = false;
			
			for(int i = 0; i < EventDataManager.Instance.mEventDatas.Count; i++)
			{
				if(UserData.Instance.mEventDataList[i] >= EventDataManager.Instance.mEventDatas[i].mTargetStampCount)
				{
					isVisibleMark = true;
					break;
				}
			}
			
			transform.FindChild("LobbyRoom/NewMark").gameObject.SetActive(isVisibleMark);
			break;
		case 13:
			// The message mark is shown only while there are gift messages.
			transform.FindChild("NotChild/Menu/NewMessage_mark").gameObject.SetActive(GameDataHandler.instance.mGiftMessages.mMessages.Count > 0);
			break;
		case 4:
			mMenu.SetActive(true);
			
			transform.FindChild("Btn_Gotcha").gameObject.SetActive(true);
			break;
		case 5:
			transform.FindChild("Btn_Gotcha").gameObject.SetActive(false);
			mMenu.SetActive(false);
			break;
		
		case 1:
			SetUserInfo();
			break;
		// Room this client created: param[0] is the room number and param[1] the wait time (both
		// uint), and param[2] the player count (int). The casts throw if the boxed types differ.
		case 101:
		{
			OnCloseJoinPopup();
			
			// Registering a new document replaces the room state before the GameRoom view reads
			// it.
			ViewManager.Instance ().RegisterOnlyDocument("GameRoom", new GameRoomDocument());
			GameRoomDocument document = ViewManager.Instance().GetDocument<GameRoomDocument> ("GameRoom");
			
			document.mRoomType   = GameRoomDocument.RoomType.NORMAL;
			document.mNumber     = (uint)param[0];
			document.mWaitTime   = (uint)param[1];
			document.mIsSelfMaster = true;
			
			GameDataHandler.instance.mPlayerInfo.mPlayerCount = (int)param[2];
			
			ViewManager.Instance().HideMessage();
			ViewManager.Instance().ShowChildView("Lobby", "GameRoom");
		}
			break;
		// Join result: param[0] is 0 on success, followed by the room number, master id, player
		// count and wait time. A non-zero result only closes the popup.
		case 104:
		{
			OnCloseJoinPopup();
			
			int result = (int)param[0];
			
			if(result == 0) 
			{		
				ViewManager.Instance ().RegisterOnlyDocument("GameRoom", new GameRoomDocument());
				GameRoomDocument document = ViewManager.Instance().GetDocument<GameRoomDocument> ("GameRoom");
				
				document.mRoomType = GameRoomDocument.RoomType.NORMAL;
				document.mNumber = (uint)param[1];
				document.mMasterId = (uint)param[2];
				document.mIsSelfMaster = false;
				
				GameDataHandler.instance.mPlayerInfo.mPlayerCount = (int)param[3];
				document.mWaitTime = (uint)param[4];
				
				ViewManager.Instance().HideMessage();
				ViewManager.Instance().ShowChildView("Lobby", "GameRoom");
			}
		}
			break;
		case 16:
			// Sets the gotcha button's visibility to the bool in param[0]; comparing with
			// refreshFlag, which is true, leaves the value as it is. A null param leaves the
			// button as it is.
			if(param[0] != null)
				transform.FindChild("Btn_Gotcha").gameObject.SetActive((bool)param[0] == refreshFlag);
			break;
		// Full refresh: play data, reward info, attendance, spot event, then the popups, each step
		// started by the previous one's completion.
		case 15:
			mProcessList.Clear();
			mProcessList.Add(PlayUpdateDataProcess);
			mProcessList.Add(RewardInfoProcess);
			mProcessList.Add(AttendanceProcess);
			mProcessList.Add(SpotEventProcess);
			mProcessList.Add(RewardPopupProcess);
			
			NextProcess();
			break;
		}
	}
	#endregion ObserverBase
	
	/// <summary>
	/// Stops the ticket timer so it does not keep running while the view is closed.
	/// </summary>
	protected override void CloseView()
	{
		CancelInvoke("CheckTicketTime");
	}

		//-----------------------------------------------------------------
	//lobby view
	//-----------------------------------------------------------------
	public void SetUserInfo()
	{
		// Cancelling before restarting keeps exactly one repeating CheckTicketTime, however often
		// this is called.
		CancelInvoke("CheckTicketTime");
		
		bool isFull = UserData.Instance.mTicket >= UserData.Instance.mTicketMaxCount;
		
		// The timer runs every second, starting at once, only while tickets are below the maximum.
		if(!isFull)
			InvokeRepeating("CheckTicketTime", 0, 1);
		
		mTicketMax.SetActive( isFull );
		mTicketTimer.gameObject.SetActive( !isFull );
			
		// The shown count is capped at mMaxHeart even if the stored ticket count is higher.
		mTicketCount.text = Util.CommaFotmat( Mathf.Min(UserData.Instance.mTicket, UserData.Instance.mMaxHeart).ToString() );
		mCoinCount.text	  = Util.CommaFotmat( UserData.Instance.mCoin.ToString() );
		
	}
	
	/// <summary>
	/// Catches up ticket regeneration from server time and redraws the countdown. Example: interval
	/// 600 and 1500 elapsed gives 2 tickets (capped at the max), moves the regen start to 300
	/// before now, and leaves 300 to go, shown as min 5 and sec 0.
	/// </summary>
	private void CheckTicketTime()
	{
		// Time left until the next ticket: the interval minus the time since the last regen start.
		int time = (int)(UserData.Instance.mHeartRegenInterval - (GameData.RealData.ServerTime - UserData.Instance.mHeartRegenAt));
		
		if((GameData.RealData.ServerTime - UserData.Instance.mHeartRegenAt) >= UserData.Instance.mHeartRegenInterval)
		{
			double timeDiff  = (GameData.RealData.ServerTime - UserData.Instance.mHeartRegenAt);
			int    calcCount = (int)(timeDiff / UserData.Instance.mHeartRegenInterval);
			
			UserData.Instance.mTicket = Mathf.Min(UserData.Instance.mTicket + calcCount, UserData.Instance.mTicketMaxCount);
			// Keeping the remainder, rather than using the current time, keeps partial progress
			// toward the next ticket.
			UserData.Instance.mHeartRegenAt = GameData.RealData.ServerTime - (timeDiff % UserData.Instance.mHeartRegenInterval);

			time = (int)(UserData.Instance.mHeartRegenInterval - (GameData.RealData.ServerTime - UserData.Instance.mHeartRegenAt));
		}
		
		bool isFull = UserData.Instance.mTicket >= UserData.Instance.mTicketMaxCount;
		
		// At zero or less: when full, the timer stops; otherwise one ticket is added and the regen
		// clock restarts at the current server time.
		if(time <= 0)
			if(isFull)
				CancelInvoke("CheckTicketTime");
			else
			{
				UserData.Instance.mTicket++;
				UserData.Instance.mHeartRegenAt = GameData.RealData.ServerTime;
			}
		
		isFull = UserData.Instance.mTicket >= UserData.Instance.mTicketMaxCount;
		
		int min = time / 60;
		int sec = time % 60;
		
		mTicketTimer.text = string.Format("{0}:{1}", Util.GetZeroString(min.ToString()), Util.GetZeroString(sec.ToString()));
		
		mTicketMax.SetActive( isFull );
		mTicketTimer.gameObject.SetActive( !isFull );
			
		mTicketCount.text = Mathf.Min(UserData.Instance.mTicket, UserData.Instance.mMaxHeart).ToString();
	}
	
	//구매창이동
	public void GoPurchaseCoin()
	{
		// Store shortcuts do nothing while the GameRoom child is active. Flag 10 opens the store
		// on coins; GoPurchaseTicket below uses flag 9 for tickets.
		if(ViewManager.Instance().GetChidVView("GameRoom").gameObject.activeSelf)
			return;
		
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);
		
		ViewManager.Instance().ShowChildView("Lobby", "Store");
		ViewManager.Instance().GetChidVView("Store").GetComponent<StoreView>().OnUpdate(10, null);
		
		return;
	}
	
	public void GoPurchaseTicket()
	{
		if(ViewManager.Instance().GetChidVView("GameRoom").gameObject.activeSelf)
			return;
		
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);
		
		ViewManager.Instance().ShowChildView("Lobby", "Store");
		ViewManager.Instance().GetChidVView("Store").GetComponent<StoreView>().OnUpdate(9, null);
		return;
	}
	
	//-----------------------------------------------------------------
	//메뉴
	//-----------------------------------------------------------------
	public void OnClickLobbyRoom()
	{
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);
		ViewManager.Instance().ShowChildView("Lobby", "LobbyRoom");
	}
	
	public void OnClickMessageView()
	{
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);
		ViewManager.Instance().ShowChildView("Lobby", "Message");
		
		return;
	}
	
	public void OnClickStore()
	{
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);
		
		OnStore();
	}
	
	public void OnStore()
	{
		ViewManager.Instance().ShowChildView("Lobby", "Store");
	}
	
	public void OnClickOption()
	{
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);
		ViewManager.Instance().ShowChildView("Lobby", "Option");
	}
	
	//게임준비.
	public void OnClickJoinRoom()
	{
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);

		//티켓체크.
		ViewManager.Instance().ShowLoading(true);
		
		//플레이 정보 갱신.
		ViewManager.Instance().ShowLoading(false);
		OnUpdate(1, new object[0]);
		
		OnCheckProb();
	}

	//게임준비.
	public void OnCheckProb()
	{
		ViewManager.Instance().ShowLoading(true);
		ServerProcess.Instance.CheckProbRequest(
		delegate(string[] strings, int[] ints, int terminate_id, string terminate_msg)
		{
			if (GameDataHandler.instance.mUserInfo.mEncryptPlayPrefs.HasKey("check_terminate_id") &&
				GameDataHandler.instance.mUserInfo.mEncryptPlayPrefs.GetInt("check_terminate_id") < terminate_id)
			{
				GameDataHandler.instance.mUserInfo.mEncryptPlayPrefs.SetInt("check_terminate_id", terminate_id);
				ViewManager.Instance().ShowMessagePopup(MessageTitleType.NOTICE, MessageButtonType.OK, Util.LineAlignmentFormat(terminate_msg));
				ViewManager.Instance().SetMethod(Application.Quit, Application.Quit);
			}
			else
			{
				GameDataHandler.instance.mInGameInfo.mSAProb = new SAProb(strings, ints);
				OnResultJoinRoom();
			}
			GameDataHandler.instance.mUserInfo.mEncryptPlayPrefs.SetInt("check_terminate_id", terminate_id);
		},  
		delegate()
		{
			ViewManager.Instance().ShowLoading(false);
			ViewManager.Instance().ShowMessagePopup(MessageTitleType.ERROR, MessageButtonType.OK, StringTable.GAMEROOM_FAILED_JOIN_MESSAGE);
			OnCloseJoinPopup();
		}, delegate()
		{
			ViewManager.Instance().ShowLoading(false);
			OnCloseJoinPopup();
		});
	}

	/// <summary>
	/// Checks the selected ticket against the user's tickets. The cost is the ticket count times
	/// the cost listed for the current room level; for example 2 tickets at a level cost of 5 needs
	/// 10.
	/// </summary>
	private void OnResultJoinRoom()
	{
		// With no ticket selected it returns before the join button is disabled.
		if(!IsSelectedTicket())
		{
			ViewManager.Instance().ShowMessagePopup(StringTable.GAMEROOM_NO_SELECTED_TICKET);
			return;
		}
		
		int userTicket = UserData.Instance.mTicket;
		int useTicket = mSelectedTicket * Constants.GameDefines.PLAY_LEVEL_TICKET_COST_LIST[GameDataHandler.instance.mInGameInfo.mRoomLevel];
		
		if(useTicket > userTicket)
		{
			ViewManager.Instance().ShowLoading(false);
			
			ViewManager.Instance().ShowMessagePopup(MessageTitleType.NOTICE, MessageButtonType.OK_CANCEL, StringTable.NOT_ENOUGH_TICKET_MESSAGE);
			
			// Confirm closes the popup and opens the store on tickets; both choices re-enable the
			// join button.
			ViewManager.Instance().SetMethod(() =>
			{
				mGameReadyPopup.SetActive(false);
				OnStore();
				ViewManager.Instance().GetChidVView("Store").OnUpdate(9, null);
				mGameReadyPopup.transform.FindChild("Btn_JoinRoom").GetComponent<BoxCollider>().enabled = true;
			}, () =>
			{
				mGameReadyPopup.transform.FindChild("Btn_JoinRoom").GetComponent<BoxCollider>().enabled = true;//확인창 x버튼
			});
		}
		else
		{
			GameDataHandler.instance.mInGameInfo.mSelectedTicket = mSelectedTicket;
			
			SendQuickJoinToServer(mSelectedTicket);
		}
		
		// Disabling the join button blocks repeat requests; OnCloseJoinPopup, the shortage prompt
		// and the network-error handler turn it back on.
		mGameReadyPopup.transform.FindChild("Btn_JoinRoom").GetComponent<BoxCollider>().enabled = false;
	}
	
	void OnConfirmMessage_OK()
	{
		mGameReadyPopup.transform.FindChild("Btn_JoinRoom").GetComponent<BoxCollider>().enabled = true;
	}
	
	/// <summary>
	/// Runs the pending callback at most once, then clears it, so a second confirm does nothing
	/// extra.
	/// </summary>
	void OnConfirmMessage_OK_CANCEL()
	{
		if(null != mOnRecallFunc)
		{
			mOnRecallFunc();
			mOnRecallFunc = null;
		}
		GoogleAnalytics.instance().CloseSession();
	}
	
	/// <summary>
	/// Network error during a join: hides loading, closes the popup and re-enables the join button
	/// for the next try.
	/// </summary>
	void OnConfirmMessage_NetError()
	{
		ViewManager.Instance().ShowLoading(false);
		mGameReadyPopup.SetActive(false);
		mGameReadyPopup.transform.FindChild("Btn_JoinRoom").GetComponent<BoxCollider>().enabled = true;
	}
	
	void OnCancelMessage()
	{
		if(null != mOnRecallFunc)
		{
			mOnRecallFunc = null;
		}
	}

	/// <summary>
	/// Builds the quick-join message from the ticket count, room level, current stamp and stamp
	/// abilities. Each attack time is the level's base value plus the stamp ability, times 1000 and
	/// truncated; for example 3 plus 0.5 gives 3500. The defense count is the ability value
	/// truncated.
	/// </summary>
	private void SendQuickJoinToServer(int ticketCount)
	{
		ViewManager.Instance().ShowLoading(false);

		//게임시작시 방 선택 후 티켓수, 본인의 정보(티켓수량, 스탬프 정보)를 보낸다.
		MSG_C2S_QUICK_JOIN msg = new MSG_C2S_QUICK_JOIN();
		msg.m_iTicketCount = ticketCount;
		msg.m_iRoomLevel = GameDataHandler.instance.mInGameInfo.mRoomLevel;
		msg.m_iStamp = UserData.Instance.CurrentStampIndex;
		msg.m_iIceAttackTime = (int)((GameData.GameInfo.ITEM_ATTACKTIME[GameDataHandler.instance.mInGameInfo.mRoomLevel, 1] + GameDataHandler.instance.mInGameInfo.GetCurrentStampAbilityValue(Constants.GameDefines.StampAbility.ICE_TIME)) * 1000);
		msg.m_iSprayAttackTime = (int)((GameData.GameInfo.ITEM_ATTACKTIME[GameDataHandler.instance.mInGameInfo.mRoomLevel, 2] + GameDataHandler.instance.mInGameInfo.GetCurrentStampAbilityValue(Constants.GameDefines.StampAbility.SPRAY_TIME)) * 1000);
		msg.m_iDefenseCount = (int)(GameDataHandler.instance.mInGameInfo.GetCurrentStampAbilityValue(Constants.GameDefines.StampAbility.DEFENCE));
		Debug.Log("##### SendQuickJoinToServer: " + msg.m_iIceAttackTime + ", " + msg.m_iSprayAttackTime + ", " + msg.m_iDefenseCount);
		NetConnector.instance.SendDataCheckConnect(msg);
	}
	
	public void OnClickExit()
	{
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);
		ViewManager.Instance().ShowMessagePopup(MessageTitleType.NOTICE, MessageButtonType.OK_CANCEL, StringTable.EXIT_MESSAGE_LOBBY);
		ViewManager.Instance().SetMethod(Application.Quit);
	}

	/// <summary>
	/// With an ad available, the ad plays first and the free gacha starts from its completion
	/// callback; otherwise the gacha popup opens directly.
	/// </summary>
	public void OnClickGotcha()
	{
		if (MobileAdManager.instance.bAvailable) {
			System.Action recallFunc = () => {
				// Started by name, so the string must match the coroutine method below.
				StartCoroutine("FreeGachaPlay");
			};
			MobileAdManager.instance.PlayAd(recallFunc);
		} else {
			SoundManager.Instance.PlayFX(SoundData.FX_COMMON_MESSAGE_CLICK);
			mGotchaPopup.ShowGotcha();
		}
	}
	/// <summary>
	/// Opens the gacha popup and waits one second before the free play starts.
	/// </summary>
	private System.Collections.IEnumerator FreeGachaPlay()
	{
		mGotchaPopup.ShowGotcha();
		yield return new WaitForSeconds(1.0f);
		mGotchaPopup.GachaFreePlay();
	}
	
	/// <summary>
	/// Does nothing until a ticket is selected; then it hides the menu, closes the popup and shows
	/// GameRoom.
	/// </summary>
	public void OnCreateRoom()
	{
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);
		if(!IsSelectedTicket())
			return;
		
		mMenu.SetActive(false);

		OnCloseJoinPopup();
		ViewManager.Instance().ShowChildView("Lobby", "GameRoom");
	}
	
	//-----------------------------------------------------------------
	//게임시작준비.
	//-----------------------------------------------------------------
	public void OnClickGameReady()
	{
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);
		mGameReadyPopup.SetActive(true);

		//스탬프이미지.
		mGameReadyPopup.transform.FindChild("sprite_stamp").GetComponent<UISprite>().spriteName = GameData.RewardData.RewardLargeTextureNames["i_s_" + UserData.Instance.CurrentStampIndex];
		mGameReadyPopup.transform.FindChild("sprite_stamp").GetComponent<UISprite>().MakePixelPerfect();
		mGameReadyPopup.transform.FindChild("sprite_stamp").localScale = new Vector3(0.8f, 0.8f, 1.0f);
		
		OnTicket(GameDataHandler.instance.mUserInfo.mEncryptPlayPrefs.GetInt("selected_room_ticket", 2));
		OnRoomLevel(GameDataHandler.instance.mUserInfo.mEncryptPlayPrefs.GetInt("selected_room_level", 0));
	}
	
	public void OnClickChangeStamp()
	{
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);
		ViewManager.Instance().ShowChildView("Lobby", "LobbyRoom");
		// Flag 8 is sent to the lobby room view before the join popup closes.
		ViewManager.Instance().GetChidVView("LobbyRoom").GetComponent<LobbyRoomView>().OnUpdate(8, null);
		
		OnCloseJoinPopup();
	}
	
	public void OnClickCloseJoinPopup()
	{
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);
		OnCloseJoinPopup();
	}
	
	/// <summary>
	/// Re-enables the join button before hiding, so the popup starts clickable the next time it
	/// opens.
	/// </summary>
	public void OnCloseJoinPopup()
	{
		mGameReadyPopup.transform.FindChild("Btn_JoinRoom").GetComponent<BoxCollider>().enabled = true;
		mGameReadyPopup.SetActive(false);
	}
	
	public void OnClickTicketOne()
	{
		SoundManager.Instance.PlayFX(SoundData.FX_LOBBY_TICKET_SELECTED);
		OnTicket(1);
	}
	
	public void OnClickTicketTwo()
	{
		SoundManager.Instance.PlayFX(SoundData.FX_LOBBY_TICKET_SELECTED);
		OnTicket(2);
	}
	
	/// <summary>
	/// Any value other than 1 turns on the second ticket toggle, but the value is stored as given
	/// in the field and in the saved setting.
	/// </summary>
	public void OnTicket(int selectedTicket)
	{
		if(selectedTicket == 1)
		{
			mGameReadyPopup.transform.FindChild("Btn_Ticket0").GetComponent<UIToggle>().value = true;
			GoogleAnalytics.instance().TrackEvent("로비", string.Empty, "카드1장", 0);
		}
		else
		{
			mGameReadyPopup.transform.FindChild("Btn_Ticket1").GetComponent<UIToggle>().value = true;
			GoogleAnalytics.instance().TrackEvent("로비", string.Empty, "카드2장", 0);
		}
		mSelectedTicket = selectedTicket;
		
		GameDataHandler.instance.mUserInfo.mEncryptPlayPrefs.SetInt("selected_room_ticket", selectedTicket);
	}
	
	public void OnClickEasy()
	{
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);
		OnRoomLevel(0);
	}
	
	/// <summary>
	/// Levels 0, 1 and 2 move the arrow, set the two ticket labels (1 and 2, 3 and 6, 5 and 10) and
	/// turn on that level's toggle. Any other value skips the display but is still stored.
	/// </summary>
	public void OnRoomLevel(int selectedLevel)
	{
		if(0 == selectedLevel)
		{
			GoogleAnalytics.instance().TrackEvent("로비", string.Empty, "초급방", 0);
			mGameReadyPopup.transform.FindChild("Arrow").transform.localPosition = new Vector3(-105.0f, 55.0f, 0.0f);
			mGameReadyPopup.transform.FindChild("Btn_Ticket0/Count").GetComponent<UILabel>().text = 1.ToString();
			mGameReadyPopup.transform.FindChild("Btn_Ticket1/Count").GetComponent<UILabel>().text = 2.ToString();
			
			mGameReadyPopup.transform.FindChild("Btn_Easy").GetComponent<UIToggle>().value = true;
		}
		
		else if(1 == selectedLevel)
		{
			GoogleAnalytics.instance().TrackEvent("로비", string.Empty, "중급방", 0);
			
			mGameReadyPopup.transform.FindChild("Btn_Ticket0/Count").GetComponent<UILabel>().text = 3.ToString();
			mGameReadyPopup.transform.FindChild("Btn_Ticket1/Count").GetComponent<UILabel>().text = 6.ToString();
			mGameReadyPopup.transform.FindChild("Arrow").transform.localPosition = new Vector3(0.0f, 55.0f, 0.0f);
			
			mGameReadyPopup.transform.FindChild("Btn_Normal").GetComponent<UIToggle>().value = true;
		}
		
		else if(2 == selectedLevel)
		{
			GoogleAnalytics.instance().TrackEvent("로비", string.Empty, "고급방", 0);
			mGameReadyPopup.transform.FindChild("Arrow").transform.localPosition = new Vector3(105.0f, 55.0f, 0.0f);
			mGameReadyPopup.transform.FindChild("Btn_Ticket0/Count").GetComponent<UILabel>().text = 5.ToString();
			mGameReadyPopup.transform.FindChild("Btn_Ticket1/Count").GetComponent<UILabel>().text = 10.ToString();
			
			mGameReadyPopup.transform.FindChild("Btn_Hard").GetComponent<UIToggle>().value = true;
		}
		
		// mRoomLevel indexes the ticket cost list and the attack-time table used when joining, so
		// it must stay within their ranges.
		GameDataHandler.instance.mInGameInfo.mRoomLevel = selectedLevel;
		
		GameDataHandler.instance.mUserInfo.mEncryptPlayPrefs.SetInt("selected_room_level", selectedLevel);
	}
	
	public void OnClickNormal()
	{
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);
		OnRoomLevel(1);
	}
	
	public void OnClickHard()
	{
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);
		OnRoomLevel(2);
	}
	
	private bool IsSelectedTicket()
	{
		// True only after a ticket count of 1 or more has been chosen; the initial -1 counts as
		// none.
		return mSelectedTicket > 0 ? true : false;
	}
	
	//-----------------------------------------------------------------
	//connect
	//-----------------------------------------------------------------
	void onDeleteUserInfoError(string status, string message)
	{
		Util.ShowAlertErrorMessage(status, message);
	}
	#region ViewEventHandler.IViewEventListener
	
	/// <summary>
	/// Ignores events while the lobby is inactive. Only NETWORK_ERROR is handled, and only while
	/// the game-ready popup is open; confirming then runs OnConfirmMessage_NetError.
	/// </summary>
	public void OnViewEvent(ViewEventHandler.EventType type, params object[] param)
	{
		if(!this.gameObject.activeSelf)
			return;
		
		switch(type)	
		{
		case ViewEventHandler.EventType.NETWORK_ERROR:
			if(mGameReadyPopup.gameObject.activeSelf)
			{
				ViewManager.Instance().ShowLoading(false);
				ViewManager.Instance().ShowMessagePopup(MessageTitleType.NETWORK_ERROR, MessageButtonType.OK, StringTable.NETWORK_ERROR_COMMON_MESSAGE);
				ViewManager.Instance().SetMethod(OnConfirmMessage_NetError, null);
			}
			
			break;
		}
	}
	#endregion
}
