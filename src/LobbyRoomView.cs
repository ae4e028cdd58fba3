/*
 * Drives a lobby screen with two tabs: a friend tab holding two scrollable rank lists, and an
 * event tab holding rows built from stamp table entries. Awake caches child objects by fixed paths
 * and wires the tab and login buttons. Initialize must then be called to build the rank lists,
 * open the friend tab and select the first list. mState picks the tab and UpdateView applies it,
 * showing one panel and hiding the other. The Facebook login path chains asynchronous callbacks
 * that end by calling Initialize again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

public class LobbyRoomView : ViewBase 
{
	enum DataIndexType
	{
		LeaderBoardFriend,
		KakaotalkFriend,
	}

	enum LobbyRoomState
	{
		EventView,
		FriendView,
	}

	private UISprite mBackground;
	private LobbyRoomState mState;
	private GameObject mFriend;
	private GameObject mEvent;
	private UIEventTrigger mFriendButton;
	private UIEventTrigger mEventButton;
	private UIButton mFacebookLoginButton;
	private UILabel mFacebookLoginDescription;
	private GameObject mNewMark;
	private UIPanel mPanel_0;
	private UIPanel mPanel_1;
	private UIScrollView mDragPanel_0;
	private UIScrollView mDragPanel_1;
	private UIGrid mGrid_0;
	private UIGrid mGrid_1;
	private GameObject mEventItemPrefab;
	/// <summary>
	/// Scripts of the event rows currently shown; ShowEventList refills it and RefreshEventList
	/// walks it.
	/// </summary>
	private List<EventItam> mEventItemList = new List<EventItam>();
	private List<GameData.WinnerEventData> mWinnerEventDatas = new List<GameData.WinnerEventData>();
	private Stopwatch mCallTimeStopWatch = new Stopwatch();

	void Awake() 
	{
		UserProfileUpdater.init();
		// Every lookup uses a fixed child path, so a renamed child yields null and the following
		// GetComponent or onClick access throws.
		mBackground = transform.FindChild ("BackGround").GetComponent<UISprite>();
		mFriend = transform.FindChild ("Tab/Panel/Friend").gameObject;
		mEvent = transform.FindChild ("Tab/Panel/Event").gameObject;
		mFriendButton = transform.Find ("Tab/Buttons/Button_Friend").GetComponent<UIEventTrigger>();
		mEventButton = transform.Find ("Tab/Buttons/Button_Event").GetComponent<UIEventTrigger>();
		mFacebookLoginButton = transform.Find ("Tab/Panel/Friend/Button_FacebookLogin").GetComponent<UIButton>();
		
		mFriendButton.onClick.Add(new EventDelegate(OnFriendView));
		mEventButton.onClick.Add(new EventDelegate(OnEventView));
		mFacebookLoginButton.onClick.Add(new EventDelegate(OnFacebookLogin));
		
		mNewMark = transform.Find("NewMark").gameObject;
		
		mPanel_0 = mFriend.transform.FindChild("ScrollList_0").GetComponent<UIPanel>();
		mPanel_1 = mFriend.transform.FindChild("ScrollList_1").GetComponent<UIPanel>();
		mDragPanel_0 = mFriend.transform.FindChild("ScrollList_0").GetComponent<UIScrollView>();
		mDragPanel_1 = mFriend.transform.FindChild("ScrollList_1").GetComponent<UIScrollView>();
		mGrid_0 = mPanel_0.transform.FindChild("Grid").GetComponent<UIGrid>();
		mGrid_1 = mPanel_1.transform.FindChild("Grid").GetComponent<UIGrid>();
		mEventItemPrefab = Resources.Load ("Prefabs/EventItem") as GameObject;
		
		transform.Find ("Tab/Panel/Event/Label_description").GetComponent<UILabel>().text = StringTable.LOBBY_EVENT_DESCRIPTION;
		mFacebookLoginDescription = transform.Find ("Tab/Panel/Friend/Label_description").GetComponent<UILabel>();
		mFacebookLoginDescription.text = StringTable.LOBBYROOM_FACEBOOK_DESCRIPTION;
	}

	void Start()
	{
	}

	void Update() 
	{
	}

	void OnEnable()
	{
	}
	void OnDisable()
	{
		// Leaving the view empties UserProfileUpdater's mCoolTimes every time.
		UserProfileUpdater.Instance.mCoolTimes.Clear();
	}

	public void Initialize()
	{
		// The login button and its description show only while no Facebook session exists.
		mFacebookLoginButton.gameObject.SetActive(!FB.IsLoggedIn);
		mFacebookLoginDescription.gameObject.SetActive(!FB.IsLoggedIn);
		
		// Both rank lists are rebuilt before the friend tab opens; each builder returns at once
		// when not logged in.
		OnLoadGameFriendsComplete();
		
		
		LoadFriendView();
		GoogleAnalytics.instance().TrackView("로비");
		

		UIEventTrigger buttonRank_0 = mFriend.transform.FindChild("Button_0").GetComponent<UIEventTrigger>();
		// Clearing before adding keeps one handler per button, since Initialize runs again after
		// each Facebook login and would otherwise stack duplicate refresh calls.
		buttonRank_0.onRelease.Clear();
		buttonRank_0.onRelease.Add(new EventDelegate(RefreshRankList_0));
		UIEventTrigger buttonRank_1 = mFriend.transform.FindChild("Button_1").GetComponent<UIEventTrigger>();
		buttonRank_1.onRelease.Clear();
		buttonRank_1.onRelease.Add(new EventDelegate(RefreshRankList_1));

		// Starts with ScrollList_0 shown and ScrollList_1 hidden.
		RefreshRankList(0);
	}

	void UpdateView()
	{
		// FriendView only toggles panels, while EventView tears down and rebuilds the event rows
		// each time it is applied.
		switch(mState)
		{
		case LobbyRoomState.FriendView:
			mBackground.spriteName = "02[lobby]_01_friendbox(re-0522)";
			mBackground.MakePixelPerfect();
			mFriend.SetActive(true);
			mEvent.SetActive(false);
			break;
		case LobbyRoomState.EventView:
			ClearEventList();
			mBackground.spriteName = "02[lobby]_02_event_box";
			mBackground.MakePixelPerfect();
			mFriend.SetActive(false);
			mEvent.SetActive(true);
			ShowEventList();
			break;
		}
	}
	
	public void OnEventView()
	{
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);
		
		mFriendButton.transform.FindChild("Checkmark").gameObject.SetActive (false);
		mEventButton.transform.FindChild("Checkmark").gameObject.SetActive (true);
		GoogleAnalytics.instance().TrackEvent("로비", string.Empty, "이벤트탭 클릭", 0);
		mState = LobbyRoomState.EventView;
		UpdateView();
	}

	public void OnFriendView()
	{
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);
		
		LoadFriendView();
	}

	public void LoadFriendView()
	{
		// The mark animates only when it is already active; its activation is not decided here.
		if(mNewMark.gameObject.activeSelf)
		{
			mNewMark.GetComponent<Animation>().Play();
		}
					
		mFriendButton.transform.FindChild("Checkmark").gameObject.SetActive (true);
		mEventButton.transform.FindChild("Checkmark").gameObject.SetActive (false);
		mState = LobbyRoomState.FriendView;
		UpdateView();

		// Both scroll views are reset so reopening the tab never keeps an old scroll offset.
		mFriend.transform.FindChild("ScrollList_1").GetComponent<UIScrollView>().ResetPosition();
		mFriend.transform.FindChild("ScrollList_0").GetComponent<UIScrollView>().ResetPosition();
		GoogleAnalytics.instance().TrackEvent("로비", string.Empty, "친구탭 클릭", 0);
	}

	private void OnFacebookLogin()
	{
		if (FB.IsLoggedIn == false)
		{
			// Loading stays shown across the whole chain and is hidden only in onRankDataComplete.
			ViewManager.Instance().ShowLoading(true);

			// The callbacks run in reverse order of declaration: Facebook login, then server login
			// with FB.UserId, then the total rank download, then parent view updates with flags 13
			// and 15 and a full Initialize.
			Action onRankDataComplete = () =>
			{
				ViewManager.Instance().GetParentView().OnUpdate(13, new object[1]);
				ViewManager.Instance().GetParentView().OnUpdate(15, new object[1]);
				ViewManager.Instance().ShowLoading(false);
		
				Initialize();
			};
			Action onLoginComplete = () =>
			{
				UserData.Instance.LoadTotalRankData(onRankDataComplete);
			};
			Action onComplete = () =>
			{
				UserData.Instance.SendLogin(FB.UserId, 0, 1, onLoginComplete);
				
				// These run right after SendLogin is issued, not after it finishes, using the
				// login state Facebook reports at that moment.
				mFacebookLoginButton.gameObject.SetActive(!FB.IsLoggedIn);
				mFacebookLoginDescription.gameObject.SetActive(!FB.IsLoggedIn);
			};
			UserData.Instance.StartLoginFacebook(onComplete);
		}
	}

	private void ClearEventList()
	{
		GameObject eventList = mEvent.transform.FindChild("EventList").gameObject;

		// Destroy takes effect at frame end, so childCount and indices stay stable during the loop
		// and every existing child is destroyed; rows that ShowEventList adds in the same frame
		// are untouched.
		for (int n = 0; n < eventList.transform.childCount; n++)
		{
			Destroy (eventList.transform.GetChild (n).gameObject);
		}
	}

	private void ShowEventList()
	{
		mEventItemList.Clear();

		GameObject eventList = mEvent.transform.FindChild("EventList").gameObject;
		// One row per stamp table entry; an empty table leaves the list empty.
		List<StampTableData> stamps = MgrTable.GetList<StampTableData>();

		for (int n = 0; n < stamps.Count; n++)
		{
			GameObject item = eventList.AddChild(mEventItemPrefab);
			EventItam script = item.GetComponent<EventItam>();
			script.Initialize();
			script.SetData(this, stamps[n], n);
			item.SetActive(true);
			// Rows are spaced 115 units apart from y = 155: row 0 at 155, row 1 at 40, row 2 at
			// -75.
			item.transform.localPosition = new Vector3(0, 155 + (n * -115), 0);
			mEventItemList.Add(script);
		}
	}

	public void RefreshEventList()
	{
		foreach (EventItam itam in mEventItemList)
		{
			itam.refreshData();
		}
	}

	private void OnLoadGameFriendsComplete()
	{
		ViewManager.Instance().ShowLoading(false);

		CreateTotalRankList();
		CreateFriendRankList();
	}

	private void RefreshRankList_0()
	{
		RefreshRankList(0);

		// Play sound
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);
	}

	private void RefreshRankList_1()
	{
		RefreshRankList(1);

		//Play sound
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);
	}

	private void RefreshRankList(int type = -1)
	{
		UIScrollView scrollview_0 = mFriend.transform.FindChild("ScrollList_0").GetComponent<UIScrollView>();
		UIScrollView scrollview_1 = mFriend.transform.FindChild("ScrollList_1").GetComponent<UIScrollView>();

		// Both lookups run before this guard, so the default -1 changes nothing visible but still
		// needs both children to exist.
		if (type == -1) return;
		else if (type == 0)
		{
			scrollview_0.gameObject.SetActive(true);
			scrollview_1.gameObject.SetActive(false);
			
			scrollview_0.ResetPosition();
		}
		else if (type == 1)
		{
				scrollview_1.gameObject.SetActive(true);
				scrollview_0.gameObject.SetActive(false);
				
				scrollview_1.ResetPosition();
		}
		
		// Button visuals follow type == 0 only: 0 marks Button_0 as checked, and any other value
		// reaching here, including 1, marks Button_1.
		mFriend.transform.FindChild("Button_0").FindChild("Background").gameObject.SetActive(!(type == 0));
		mFriend.transform.FindChild("Button_0").FindChild("Checkmark").gameObject.SetActive(type == 0);
		mFriend.transform.FindChild("Button_1").FindChild("Background").gameObject.SetActive(type == 0);
		mFriend.transform.FindChild("Button_1").FindChild("Checkmark").gameObject.SetActive(!(type == 0));
	}

	private void CreateTotalRankList()
	{
		if(FB.IsLoggedIn == false)
		{
			return;
		}

		GameObject itemPrefab = Resources.Load("Prefabs/RankItem") as GameObject;
		
		// delete all data.
		foreach(Transform item in mDragPanel_1.transform)
		{
			Destroy(item.gameObject);
		}
		
		
		bool hasData = false;
		List<GameData.TotalRankData> rankDataList = new List<GameData.TotalRankData>();
		for (int n=0; n< UserData.Instance.mRankData_Total_List.Count; n++)
		{
			SimpleJSON.JSONNode rankData = UserData.Instance.mRankData_Total_List[n];
			GameData.TotalRankData totalRankData = new GameData.TotalRankData();
			// A missing user_id becomes an empty string, so the Equals call below always has a
			// non-null receiver.
			totalRankData.userId = string.IsNullOrEmpty((string)rankData["user_id"]) ? string.Empty : (string)rankData["user_id"];
			string nickName = (string)rankData["nickName"];
			if(string.IsNullOrEmpty(nickName) == false)
			{
				// The server nickname packs locale and name as locale|name, so "xx|name" gives
				// locale "xx" and nickName "name"; any other number of parts leaves both unset.
				string[] tempString = nickName.Split("|".ToCharArray());
				if(tempString.Length == 2)
				{
					totalRankData.locale = tempString[0];
					totalRankData.nickName = tempString[1];
				}
			}
			totalRankData.bingo = rankData["bingo_count"].AsInt;
			
			// The current user's row takes the locally held nickname, locale and bingo count
			// instead of the downloaded values.
			if(totalRankData.userId.Equals(UserData.Instance.UserId))
			{
				totalRankData.nickName = UserData.Instance.mNickname;
				totalRankData.locale = UserData.Instance.mLocale;
				totalRankData.bingo = UserData.Instance.mBingo;
				hasData = true;
			}
			
			rankDataList.Add(totalRankData);
		}
		
		rankDataList.Sort(new GameData.TotalRankCompare());
		
		// Ranks come from position after sorting, so rows are numbered 1, 2, 3 and onward with no
		// shared ranks.
		for (int n=0; n<rankDataList.Count; n++)
		{
			rankDataList[n].rank = n+1;
		}
		
		// When the user is absent from the downloaded list, a row is appended after the sort with
		// the server rank from mRankData_Total_MyData, so it always shows last whatever that rank
		// is.
		if(hasData == false)
		{
			GameData.TotalRankData totalRankData = new GameData.TotalRankData();
			totalRankData.userId = UserData.Instance.UserId;
			totalRankData.locale = UserData.Instance.mLocale;
			totalRankData.nickName = UserData.Instance.mNickname;
			totalRankData.rank = UserData.Instance.mRankData_Total_MyData["RANK"].AsInt;
			totalRankData.bingo = UserData.Instance.mBingo;
			
			rankDataList.Add(totalRankData);
		}
		
		// create rank item index 0.
		for (int n = 0; n <rankDataList.Count; n++)
		{
			GameObject item = NGUITools.AddChild (mDragPanel_1.gameObject, itemPrefab);
			GameData.TotalRankData data = rankDataList[n];

			// check for Rank 1, 2 and not 0 bingos
			bool isRank1Or2 = data.rank >= 1 && data.rank <= 2 && data.bingo > 0;

			bool isMe = data.userId == UserData.Instance.UserId;
			
			if (isRank1Or2)
			{
				item.transform.FindChild("RankMarker").GetComponent<UISprite>().spriteName = "02[lobby]_01_friendbox_rank_" + data.rank;
			}
			else
			{
				// Ranks of 999 and above all display as "999".
				if(data.rank < 999)
				{
					item.transform.FindChild("Label_RankCount").GetComponent<UILabel>().text = data.rank.ToString();
				}
				else
				{
					item.transform.FindChild("Label_RankCount").GetComponent<UILabel>().text = "999";
				}
			}
			item.transform.FindChild("Label_BingoCount").GetComponent<UILabel>().text = data.bingo.ToString();
			item.transform.FindChild("NationalFlag").GetComponent<UISprite>().spriteName = LocaleTableData.GetSpriteName(data.locale);
			item.transform.FindChild("Label_Name").GetComponent<UILabel>().text = Util.GetLimitStringByByte(data.nickName, 18);
			item.transform.FindChild("RankMarker").gameObject.SetActive(isRank1Or2);
			item.transform.FindChild("Label_RankCount").gameObject.SetActive(!isRank1Or2);
			if (isMe)
			{
				item.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "01[common]_05_list-box_bg_me";
			}
			else
			{
				item.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "01[common]_05_list-box_bg_other";
			}
			
			if(isRank1Or2)
			{
				// Rows sit 47 units apart from y = -23: row 0 at -23, row 2 at -117; both branches
				// use the same formula.
				item.transform.localPosition = new Vector3 (item.transform.localPosition.x, -(23 + (n * 47)));
			}
			else
			{
				item.transform.localPosition = new Vector3 (item.transform.localPosition.x, -(23 + (n * 47)));
			}
		}
	}

	private void CreateFriendRankList()
	{
		if(FB.IsLoggedIn == false)
		{
			return;
		}

		ArrayList rankItemList = new ArrayList ();
		int friendsCount = 0;
		// mRankData_Friend_Dic must hold an entry keyed by FB.UserId or the indexer throws; that
		// entry gets the local bingo count before the list is regenerated.
		UserData.Instance.mRankData_Friend_Dic[FB.UserId].bingo = UserData.Instance.mBingo;
		UserData.Instance.mRankData_Friend_List = FacebookUtil.ToRankList(UserData.Instance.mRankData_Friend_Dic);
		// Ranked friends are added first and counted, then invite entries are appended, so one
		// ArrayList holds both kinds of object.
		foreach(GameData.FriendRankData data in UserData.Instance.mRankData_Friend_List)
		{
			rankItemList.Add (data);
			friendsCount++;
		}
		
		foreach(object data in UserData.Instance.mInviteDataList)
		{
			rankItemList.Add(data);
		}
		
		// indexBound holds 0 and friendsCount, where ranked friends start and where invite entries
		// begin; with 5 friends the invites start at index 5.
		List<int> indexBound = new List<int>();
		indexBound.Add(0); // 순위들 index 0 부터
		indexBound.Add(friendsCount);
		mFriend.transform.Find("ScrollList_0").GetComponent<InfiniteListPopulator>().InitTableView(rankItemList, indexBound); // index 0 번 
	}
	
	protected override VisibleFlag GetInitialVisible()
	{
		return VisibleFlag.INVISIBLE;
	}

	public override void OnUpdate()
	{}

	public override void OnUpdate(int flag, object[] param)
	{
		// Flag 8 opens the event tab as OnEventView does, but without the click sound or analytics
		// event; other flags are ignored.
		switch(flag)
		{
		case 8:
		{
			mFriendButton.transform.FindChild("Checkmark").gameObject.SetActive (false);
			mEventButton.transform.FindChild("Checkmark").gameObject.SetActive (true);
			mState = LobbyRoomState.EventView;
			UpdateView();
		}
		break;
		}
	}

	protected override void CloseView() {}
}
