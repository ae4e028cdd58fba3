/*
 * Holds the signed-in player's account state and keeps it in step with the game server, Facebook
 * and PlayerPrefs. Login responses fill the fields. After that, each Send* method turns new values
 * into a "KEY;value,KEY;value" query for ServerProcess.SendUpdateUserData, and copies them into
 * the fields only inside the success callback, so the fields always reflect what the server last
 * accepted. The Facebook login runs as a chain of asynchronous Graph calls, each callback starting
 * the next one, and the final callback is held in a field across them. The Convert* helpers turn
 * lists into quoted underscore-joined strings and back, and the Clone* helpers give callers copies
 * to edit before sending.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime;
using SimpleJSON;
using Facebook;
using Facebook.MiniJSON;

public class UserData : MonoBehaviour 
{
	private static UserData mInstance = null;
	/// <summary>
	/// Runs FindObjectOfType on every read instead of returning the cached mInstance. It creates a
	/// new GameObject named UserData with this component only when no instance exists in the scene.
	/// </summary>
	public static UserData Instance
	{
		get
		{
			mInstance = FindObjectOfType(typeof(UserData)) as UserData;
			if( mInstance == null )
			{
				GameObject container = new GameObject("UserData");
				mInstance = container.AddComponent (typeof (UserData)) as UserData;
			}
			return mInstance;
		}
	}

	public double mAdInterval = 180; //광고 보기 시간
	public double mHeartRegenInterval=15; //하트 생산 시간
	public int mMaxHeart = 999; //하트 최대치
	public int mGameMessageInterval = 10; //게임 내 메세지 보내기 제한
	public int mInvitationInterval = 200; //인비테이션 시간 제한
	public string mLocale = "default"; //국가별 message.po 폴더 선택해 번역 파일 선택용
	public string mLanguage = "en";

	////////////////저장되는 데이터(서버 연동)/////////////
	public double mAdWatchingTime; //마지막으로 광고 보기 시간
	public double mServerTime; //데이터 로드 후 얻은 서버 시간
	public long mCoin; //보유 코인
	public int mTicket; //보유 티켓
	public int mTicketMaxCount; //티켓 최대치
	public List<GameData.StampData> mStampDataList = new List<GameData.StampData>(); //스탬프 정보
	public List<GameData.StampMarkData> mStampMarkDataList = new List<GameData.StampMarkData>(); //스탬프 마크 정보
	/// <summary>
	/// Per-item caps parsed from the login response. This stays null until SendLogin or
	/// SendJoinGuest succeeds, so CloneItemMaxCount cannot be used before then.
	/// </summary>
	public List<int> mAttackItemMaxCount;
	public string mNickname; //닉네임
	public int mBingo; //빙고 횟수
	public int mRank; //랭킹
	/// <summary>
	/// Only SendAllData and SendEvent write the event version, timestamp and counts.
	/// ConvertEventToServer serializes the three together.
	/// </summary>
	public double mEventUpdateAt;
	public List<int> mEventDataList = new List<int>();
	/// <summary>
	/// Item counts by index. SavePlayData and PlayUpdateData use these positions as the N in the
	/// play_add_item_N keys.
	/// </summary>
	public List<int> mItemDataList = new List<int>();
	public string mEventVer = "0";
	public int mReviewEventState; //리뷰 이벤트 유무
	public int mAttendanceDay; //출석 체크 일자
	public double mAttendanceTime; //출석 체크 사용 시간
	/// <summary>
	/// Server time from which ticket regeneration is counted. RecountingTicket moves it forward by
	/// whole mHeartRegenInterval steps.
	/// </summary>
	public double mHeartRegenAt; //하트 생산 기준 시간
	public string mSpotId; //어떤 스폿 이벤트인지
	///////////////////////////////////////////////////

	public string mProfileUrl = string.Empty;
	System.Action mCompleteRewardInfo; //리워드 정보 들고 오기 콜백
	public List<GameData.FriendRankData> mInviteDataList = new List<GameData.FriendRankData>(); //초대 리스트
	/// <summary>
	/// Friends keyed by user id. The friends request fills it, and CallbackMyData then adds the
	/// player's own entry so scores and rank include the player.
	/// </summary>
	public Dictionary<string, GameData.FriendRankData> mRankData_Friend_Dic = new Dictionary<string, GameData.FriendRankData>();
	public List<GameData.FriendRankData> mRankData_Friend_List = new List<GameData.FriendRankData>();
	/// <summary>
	/// Set only by a successful LoadTotalRankData. A failed request keeps the previous values.
	/// </summary>
	public JSONArray mRankData_Total_List; //전체 유저 리스트 데이터
	public JSONNode mRankData_Total_MyData;
	public List<GameData.FacebookMessageData> mMessageDataList = new List<GameData.FacebookMessageData>();

	/// <summary>
	/// Maps receiver id to last send time. Values are strings after SetSendMessageAtTime or a JSON
	/// load, and GetSendMessageAtTime turns an entry into a double when it is read.
	/// </summary>
	public Dictionary<string, object> mSendMessageAtTime = new Dictionary<string,object>();
	/// <summary>
	/// Invite times keyed by user id, stored in PlayerPrefs as "id:time|id:time" under
	/// invite_at_time.
	/// </summary>
	Dictionary<string, double> mSaveInviteTime = new Dictionary<string,double>();

	/// <summary>
	/// Holds the login callback while the asynchronous FB.Init runs, so OnFacebookInitComplete can
	/// pass it on.
	/// </summary>
	System.Action mFacebookInitComplete;
	/// <summary>
	/// Final callback of the Facebook data chain. Every error retry reuses it, so a restarted login
	/// ends at the same place.
	/// </summary>
	System.Action mFacebookDataComplete;
	public bool mFacebookInitialized;

	/// <summary>
	/// The app request currently being deleted. Its message becomes the reward text once the delete
	/// succeeds.
	/// </summary>
	GameData.FacebookMessageData mFacebookMessageData;

	public void Init()
	{
		//싱글턴
		DontDestroyOnLoad (this);

		// Loads the stored gift messages once at start-up. SendLogin and SendJoinGuest may clear
		// them later.
		GameDataHandler.instance.mGiftMessages.LoadMessages ();
	}

	public void Update ()
	{
		// While the Delete key is held, this erases every PlayerPrefs entry each frame. That
		// includes the guest id, tutorial flag, pending play data and stored send and invite
		// times.
		if( Input.GetKey(KeyCode.Delete) )
		{
			PlayerPrefs.DeleteAll();
			PlayerPrefs.DeleteKey("guest_id");
			PlayerPrefs.DeleteKey("language_code");
		}
	}

	public void UpdateFacebookScore( int score, System.Action onComplete = null )
	{
		var scoreData = new Dictionary<string,string>();
		scoreData["score"] = score.ToString();

		// onComplete runs when the request returns, whether or not it failed, so callers cannot
		// tell the two outcomes apart.
		FB.API("/me/scores", HttpMethod.POST, (FBResult result) => {
			if (result.Error != null)
			{
				if( onComplete != null )
					onComplete();
			}
			else
			{
				if( onComplete != null )
					onComplete();
			}
		}, scoreData);
	}

	public void SetSendMessageAtTime( string receiveId, double sendTime )
	{
		// Overwrites or adds the entry, then serializes the whole map, so the stored copy always
		// matches memory.
		if( mSendMessageAtTime.ContainsKey( receiveId ) )
			mSendMessageAtTime[receiveId] = sendTime.ToString();
		else
			mSendMessageAtTime.Add( receiveId, sendTime.ToString() );

		var data = Json.Serialize( mSendMessageAtTime );
		PlayerPrefs.SetString( "send_message_at", data );
	}

	public double GetSendMessageAtTime( string receiveId )
	{
		if( mSendMessageAtTime.ContainsKey( receiveId ) )
		{
			// Converting with ToString and then double.Parse accepts both a stored string and a
			// double left by an earlier read. The parsed value is written back in place, and
			// unknown ids return 0.
			double num = double.Parse( mSendMessageAtTime[receiveId].ToString() );
			mSendMessageAtTime[receiveId] = num;
			return num;
		}
		else
			return 0;
	}

	public void LoadSendMessageAtTime()
	{
		// Replaces the map entirely. If the stored text does not deserialize into a
		// Dictionary<string, object>, the as-cast leaves the field null.
		var data = PlayerPrefs.GetString( "send_message_at", string.Empty );
		if( !string.IsNullOrEmpty( data ) )
			mSendMessageAtTime = Json.Deserialize( data ) as Dictionary< string, object >;
		else
			mSendMessageAtTime = new Dictionary<string, object>();
	}

	public string DeviceId
	{
		get{ return NativeManager.instance.GetDevicesUuid(); }
	}

	public bool IsTutorial
	{
		// Any stored value other than 0 reads as true.
		get{ return PlayerPrefs.GetInt("tutorial", 0) == 0 ? false : true; }
		set
		{ 
			int value2 = value ? 1 : 0;
			PlayerPrefs.SetInt("tutorial", value2);
		}
	}

	public string LocalGuestId
	{
		get{ return PlayerPrefs.GetString("guest_id", string.Empty); }
		set{ PlayerPrefs.SetString("guest_id", value); }
	}

	public string LocalFacebookId
	{
		get{ return PlayerPrefs.GetString("facebook_id", string.Empty); }
		set{ PlayerPrefs.SetString("facebook_id", value); }
	}

	public bool IsGuest
	{
		// Guest status follows only the Facebook login state, not whether a guest id is saved.
		get{ return !FB.IsLoggedIn; }
	}

	public string UserId
	{
		get{
			// Guests are identified by the server-issued id saved in PlayerPrefs, and logged-in
			// players by their Facebook id.
			if( IsGuest )
				return LocalGuestId;
			else
				return FB.UserId;
		}
	}
	public bool IsMessageBlock
	{
		// Only an exact 1 reads as true, whereas IsTutorial treats any nonzero value as true.
		get{ return PlayerPrefs.GetInt("message_block", 0) == 1 ? true : false; }
		set{ PlayerPrefs.SetInt("message_block", value ? 1 : 0); }
	}

	public int CurrentStampIndex
	{
		// Persisted across sessions. GetCurrentStampData indexes mStampDataList with it, so it
		// must stay below that list's count.
		get{ return PlayerPrefs.GetInt( "current_stamp_index", 0 ); }
		set{ PlayerPrefs.SetInt( "current_stamp_index", value ); }
	}

	public int DefaultStampIndex
	{
		get{ return PlayerPrefs.GetInt( "default_stamp_index", 0 ); }
		set{ PlayerPrefs.SetInt( "default_stamp_index", value ); }
	}

	/// <summary>
	/// Records play progress that has not been sent. Each item stores its new count minus the held
	/// count, for example new 5 against held 3 stores 2 under play_add_item_1. The coin value is
	/// stored as given, cast to int. mItemDataList must be at least as long as itemDataList, and
	/// PlayUpdateData later adds these amounts to the held values.
	/// </summary>
	public void SavePlayData( long coin,  List<int> itemDataList )
	{
		for (int i = 0; i < itemDataList.Count; i++) {
			int count = itemDataList[i] - UserData.Instance.mItemDataList[i];
			PlayerPrefs.SetInt ("play_add_item_" + i, count);
		}
		PlayerPrefs.SetInt ("play_add_coin", (int)coin);
	}

	public void ClearPlayData()
	{
		// Deletes keys only for indices below the current item count, which covers what
		// SavePlayData wrote when both lists have the same length.
		for (int i = 0; i < mItemDataList.Count; i++) {
			PlayerPrefs.DeleteKey ("play_add_item_" + i);
		}
		PlayerPrefs.DeleteKey ("play_add_coin");
	}

	// 초대 시간 저장
	public void SaveInviteAtTime (string userId, double atTime)
	{
		// Example: with entries a=100 and b=250, the string becomes "a:100|b:250|" and then
		// "a:100|b:250". The entry just set guarantees the string is never empty when the trailing
		// bar is removed.
		mSaveInviteTime [userId] = atTime;
		string inviteAtTime = string.Empty;
		foreach (KeyValuePair<string, double> v in mSaveInviteTime) {
			inviteAtTime += v.Key + ":" + v.Value + "|";
		}
		inviteAtTime = inviteAtTime.Remove (inviteAtTime.Length - 1, 1);
		PlayerPrefs.SetString ("invite_at_time", inviteAtTime);
	}

	public void LoadInviteAtTime()
	{ 
		var data = PlayerPrefs.GetString ("invite_at_time", string.Empty);
		if (!string.IsNullOrEmpty (data)) {
			// Merges into mSaveInviteTime without clearing it first. Each piece is split at ':'
			// and its time parsed with double.Parse, which throws on a piece that lacks a number.
			string[] inviteInfo = data.Split ("|".ToCharArray ());
			for (int i = 0; i < inviteInfo.Length; i++) {
				string[] inviteAtTime = inviteInfo [i].Split (":".ToCharArray ());
				mSaveInviteTime[inviteAtTime [0]] = double.Parse( inviteAtTime [1] );
			}
		}
	}

	//티켓 재계산
	public RecountingTicketData RecountingTicket( int ticket )
	{
		// Works out how many tickets have regenerated since mHeartRegenAt, using server time, and
		// returns the new count together with the moved regeneration start, without changing any
		// field.
		RecountingTicketData data = new RecountingTicketData();
		data.ticket = ticket;
		data.regenAt = mHeartRegenAt;
		// At or above mTicketMaxCount nothing regenerates, and regenAt stays unchanged.
		if( ticket < mTicketMaxCount )
		{
			double time = GameData.RealData.ServerTime-mHeartRegenAt;
			// Elapsed time must be strictly greater than one interval, so exactly 15 seconds with
			// the default interval adds nothing yet.
			if( time > mHeartRegenInterval )
			{
				// Example: ticket 1, cap 5, interval 15, regenAt 950, server time 1000. Elapsed is
				// 50, which adds 3 (50/15), giving ticket 4. Had ticket been 3, the result would
				// be capped at 5.
				data.ticket = Mathf.Min( ticket + (int)(time/mHeartRegenInterval), mTicketMaxCount );
				// Subtracting the leftover time keeps the progress of the partial interval. In the
				// example, 50 % 15 = 5, so regenAt becomes 995 and the next ticket is due 10
				// seconds later.
				data.regenAt = GameData.RealData.ServerTime - time%mHeartRegenInterval;
			}
		}
		return data;
	}

	////////////////////서버 통신/////////////////////

	// 플레이 데이터 업데이트
	public void PlayUpdateData( System.Action onComplete )
	{
		// The pending play data is cleared only after the server accepts the update, so a failed
		// send leaves it in PlayerPrefs for the next try.
		System.Action next = delegate {
			UserData.Instance.ClearPlayData();
			onComplete();
		};

		// 플레이 데이터 체크
		bool isPlayerPlayData = false;
		int playAddCoin = PlayerPrefs.GetInt("play_add_coin", 0);
		List<int> playAddItemList = new List<int> ();
		// Works on a copy, so mItemDataList changes only when SendBuyItem succeeds. Each stored
		// difference is added to the held count, for example held 3 plus stored 2 sends 5.
		List<int> playItemDataList = Instance.CloneItemDataList ();
		for (int i = 0; i < Instance.mItemDataList.Count; i++) {
			var playAddCount = PlayerPrefs.GetInt("play_add_item_" + i, 0);
			playAddItemList.Add(playAddCount);
			playItemDataList[i] = playItemDataList[i] + playAddCount;
			if (playAddCount != 0) {
				isPlayerPlayData = true;
			}
		}

		// 데이터가 있다면 전송한다!
		if( isPlayerPlayData || playAddCoin != 0 )
			UserData.Instance.SendBuyItem( Instance.mCoin + playAddCoin, playItemDataList, next, null );
		else
			next();
	}
	
	//출석
	public void SetAttendance( System.Action onComplete )
	{
		//시간 세팅
		double serverTime = GameData.RealData.ServerTime;
		double t = UserData.Instance.mAttendanceTime;
		// 86400 seconds. Attendance opens only when more than a full day has passed since
		// mAttendanceTime.
		long oneDayTime = 24 * 60 * 60;
		//출석 보상 데이터
		int lastDay = UserData.Instance.mAttendanceDay; //마지막으로 출석한 날짜
		int nextDay = lastDay+1; //다음에 출석할 날짜
		// Example: lastDay 27 gives nextDay 28 and attendDay 2. The reward is read from key 2 and
		// shown as day 3, so rewards repeat every 25 days.
		int attendDay = lastDay % 25; //다음에 출석할 한달 주기 날짜
		//출석 체크 가능 여부
		bool isAttendance = (attendDay < 25 && serverTime - t > oneDayTime);

		System.Action next = delegate {
			// Runs only after SendAttendance succeeds. It sends the day's reward to the mailbox
			// and queues a popup of kind 2.
			string type = GameData.RewardData.RewardDataList[attendDay].type;
			int value = GameData.RewardData.RewardDataList[attendDay].value;
			// 날짜 생성
			string serverTimeStr = GameData.RealData.ServerTime.ToString();
			
			// 메시지 세팅
			string message = string.Format(StringTable.MESSAGEBOX_ATTENDANCE_REWARD_MESSAGE, attendDay + 1);
			// 우편 발송
			GameData.RewardData.SendRewardData(type, value, serverTimeStr, message);
			// 보상 팝업 출력
			GameData.RewardData.RewardPopupDataList.Add(new GameData.RewardPopupData(2, string.Empty, string.Empty));
			onComplete();
		};

		//출석체크 가능 하다면
		if (isAttendance) {

			//서버에서 주는 번들 이미지가 변경됨으로 이전 번들 캐시는 삭제
			GameData.TextureCacheDir.DeleteCache ();

			//마지막 출석일자를 유지한 채로 출석체크가 되는 생일 같은 일자
			bool isExistsKey = GameData.RewardData.RewardDataList.ContainsKey (attendDay);
			// When no reward is defined for attendDay, onComplete runs without SendAttendance, so
			// the attendance day and time do not advance.
			if (isExistsKey)
				UserData.Instance.SendAttendance (nextDay, GameData.RealData.ServerTime, next);
			else
				onComplete();

		} 
		else //출석체크 불가능하다면
			onComplete();
	}

	// 리워드 정보 가져 오기
	public void SetRewardInfo( System.Action onComplete )
	{ 
		// Only one callback can be pending, so a second call before completion replaces the first.
		mCompleteRewardInfo = onComplete;
		ServerProcess.Instance.SendRewardInfo( OnRewardInfoComplete );
	}

	// 리워드 정보 가져 오기 완료
	void OnRewardInfoComplete( JSONNode root )
	{
		int value = root["value"].AsInt;
		// The reward and refund are stored only when their amounts are positive, then the server
		// is asked to confirm them.
		if (value == 1) {
			JSONClass list = root ["list"].AsObject;
			int amount = list ["reward"] ["value"].AsInt;

			// Reward
			if (amount > 0) {
				GameData.RewardData.RewardJsonClass = list["reward"].AsObject;
			}

			// Refund
			int coin = list["refund"]["coin"].AsInt;
			if(coin > 0) {
				GameData.RewardData.RefundJsonClass = list["refund"].AsObject;
			}

			// 리워드 컨펌
			ServerProcess.Instance.SendRewardConfirm( OnRewardConfirmComplete );
		} else { // 에러
			// When the request fails, the confirm handler still runs, so any reward or refund
			// stored earlier is processed and the callback still fires.
			OnRewardConfirmComplete(null);
		}
	}

	// 리워드 컨펌 완료
	void OnRewardConfirmComplete( JSONNode root )
	{
		// Reward
		if (GameData.RewardData.RewardJsonClass != null) {
			// The root argument is not read. All data comes from the JSON objects stored by
			// OnRewardInfoComplete.
			int iRewardType = GameData.RewardData.RewardJsonClass["type"].AsInt;
			int iRewardValue = GameData.RewardData.RewardJsonClass["value"].AsInt;
			string msg = (string)GameData.RewardData.RewardJsonClass["msg"];

			// 우편 처리
			GameData.RewardData.SendRewardData( GameData.RewardData.GetTypeToServer(iRewardType), iRewardValue, string.Empty, StringTable.GM_REWARD_TITLE );

			// 리워드 팝업 출력
			GameData.RewardData.RewardPopupDataList.Add(new GameData.RewardPopupData(1, GameData.RewardData.GetTypeToServer(iRewardType), Util.LineAlignmentFormat(msg)));
			
			// 내부 처리
			GameData.RewardData.RewardJsonClass = null;
		}

		// Refund
		if (GameData.RewardData.RefundJsonClass != null) {
			int refundCoin = GameData.RewardData.RefundJsonClass["coin"].AsInt;
			string msg = (string)GameData.RewardData.RefundJsonClass["msg"];

			// 리워드 팝업 출력
			GameData.RewardData.RewardPopupDataList.Add(new GameData.RewardPopupData(0, string.Empty, Util.LineAlignmentFormat(msg)));

			// 내부 처리
			GameData.RewardData.RefundJsonClass = null;

			// 서버 처리
			UserData.Instance.SendCoin(Instance.mCoin - refundCoin, EndRewardInfo);
		} else {
			EndRewardInfo();
		}
	}
	
	void EndRewardInfo()
	{
		// Invokes the stored callback at most once, then clears it.
		if( mCompleteRewardInfo != null )
			mCompleteRewardInfo();
		
		mCompleteRewardInfo = null;
	}

	// 스폿 설정
	public void SetSpotEvent( System.Action onComplete )
	{
		GameData.SpotEvnetInfo newSpotEvent = GameDataHandler.instance.mSpotEventInfo;

		// Without an active spot event, onComplete runs at once.
		if (newSpotEvent.hasEvent) { 
			bool isShowSpot = false;
			if (isShowSpot) {
				// 이벤트 타입이 기간 이벤트면 이벤트 기간 체크
				if (newSpotEvent.eventType == (int)GameData.EVENT_TYPE.PERIOD) {
					double endTime = double.Parse(newSpotEvent.eventEndTime);
					double startTime = double.Parse(newSpotEvent.eventStartTime);
					double serverTime = GameData.RealData.ServerTime;

					if (serverTime < startTime || serverTime > endTime) {
						onComplete();
						return;
					}
				}

				// 리워드
				System.Action rewardComplete = new System.Action(() => {
					// 우편 발송
					string rewardType = GameData.RewardData.GetTypeToServer(newSpotEvent.rewardType);
					GameData.RewardData.SendRewardData(rewardType, newSpotEvent.rewardCount, GameData.RealData.ServerTime.ToString(), Util.LineAlignmentFormat(newSpotEvent.title) );
					// 리워드 팝업 출력
					GameData.RewardData.RewardPopupDataList.Add(new GameData.RewardPopupData(1, rewardType, Util.LineAlignmentFormat(GameDataHandler.instance.mSpotEventInfo.message)));
					onComplete();
				});

				UserData.Instance.SendSpotId( newSpotEvent.eventId, rewardComplete );
			} else
				onComplete();
		} else
			onComplete();
	}
	
	// 페이스북 로그인
	public void StartLoginFacebook( System.Action onComplete )
	{
		// FB.Init runs only the first time. Later calls go straight to LoginFacebook because
		// mFacebookInitialized stays true.
		mFacebookInitComplete = onComplete;
		// 페이스 북 초기화가 안되어 있다면
		if( !mFacebookInitialized ) 
		{
			FB.Init( OnFacebookInitComplete, OnHideUnity, null );
		} 
		else 
		{
			LoginFacebook( onComplete );
		}
	}

	private void OnFacebookInitComplete()
	{
		mFacebookInitialized = true;
		LoginFacebook( mFacebookInitComplete );
	}

	private void OnHideUnity(bool isUnityShown)
	{
	}
	
	public void LoginFacebook( System.Action onComplete )
	{
		// 이미 로그인중이면 다음 프로세서로
		if( !FB.IsLoggedIn ) 
		{
			// On a failed or cancelled login, this only hides the loading view and never invokes
			// onComplete.
			FB.Login( "email,publish_actions,user_friends", (result) => {
				if( !FB.IsLoggedIn || result.Error != null ) {
					ViewManager.Instance().ShowLoading( false );
				} else 
					LoadFacebookData( onComplete );
			});
		} 
		else 
			LoadFacebookData( onComplete );
	}
	
	// 페이스북 데이터 읽기
	public void LoadFacebookData( System.Action complete )
	{
		AppSetting.Log( "Facebook - LoadFacebookData" );
		mFacebookDataComplete = complete;
		// First call of the chain: friends, then own profile, then scores, then app requests, then
		// deleting each request, and finally mFacebookDataComplete.
		FB.API("/v2.0/me?fields=id,name,friends.limit(100).fields(name,id,picture.width(128).height(128)),invitable_friends.limit(200).fields(name,id,picture.width(128).height(128))", HttpMethod.GET, CallbackFriends);
	}

	void CallbackFriends( FBResult result )
	{
		AppSetting.Log( "Facebook - CallbackFriends" );

		if (result.Error != null) {
			ViewManager.Instance().ShowMessagePopup( MessageTitleType.ERROR, MessageButtonType.OK, result.Error.ToString() );
			// Every step registers a retry that restarts the whole login from StartLoginFacebook
			// with the same final callback, so earlier steps are fetched again.
			ViewManager.Instance().SetMethod( delegate{ StartLoginFacebook( mFacebookDataComplete ); } );
			return;
		}

		// Both collections are replaced, not merged, with the content of this response.
		mRankData_Friend_Dic = FacebookUtil.DeserializeJSONFriends (result.Text);
		mInviteDataList = FacebookUtil.DeserializeJSONInvitable (result.Text);

		FB.API("/me?fields=id,name,picture,locale", HttpMethod.GET, CallbackMyData);
	}

	void CallbackMyData( FBResult result )
	{
		AppSetting.Log( "Facebook - CallbackMyData" );

		if (result.Error != null) {
			ViewManager.Instance().ShowMessagePopup( MessageTitleType.ERROR, MessageButtonType.OK, result.Error.ToString() );
			ViewManager.Instance().SetMethod( delegate{ StartLoginFacebook( mFacebookDataComplete ); } );
			return;
		}

		mProfileUrl = FacebookUtil.DeserializePictureURLString (result.Text);
		mNickname = FacebookUtil.DeserializeProfileName (result.Text);

		GameData.FriendRankData friendData = new GameData.FriendRankData();
		friendData.userId = UserId;
		friendData.nickname = mNickname;
		friendData.pictureUrl = mProfileUrl;
		friendData.bingo = mBingo;
		// Adds or overwrites the player's own entry under UserId, so the score and rank steps
		// include the player.
		mRankData_Friend_Dic[friendData.userId] = friendData;

		FB.API("/app/scores?fields=score,user.limit(100)", HttpMethod.GET, CallbackScores);
	}

	void CallbackScores( FBResult result )
	{
		AppSetting.Log( "Facebook - CallbackScores" );

		// 랭킹 정보 가지고 오기 실패 시 처리
		if (result.Error != null) {
			ViewManager.Instance().ShowMessagePopup( MessageTitleType.ERROR, MessageButtonType.OK, result.Error.ToString() );
			ViewManager.Instance().SetMethod( delegate{ StartLoginFacebook( mFacebookDataComplete ); } );
			return;
		}

		// Set Bingo
		FacebookUtil.ApplyScore (result.Text, ref mRankData_Friend_Dic);

		// Dic To List
		mRankData_Friend_List = FacebookUtil.ToRankList (mRankData_Friend_Dic);

		// 내 등위
		mRank = FacebookUtil.GetRank (mRankData_Friend_List, FB.UserId);

		FB.API("/me/apprequests", HttpMethod.GET, CallbackAppRequests);
	}

	void CallbackAppRequests( FBResult result )
	{
		AppSetting.Log( "Facebook - CallbackAppRequests" );

		// 친구 리스트 가지고 오기 실패 시 처리
		if (result.Error != null) {
			ViewManager.Instance().ShowMessagePopup( MessageTitleType.ERROR, MessageButtonType.OK, result.Error.ToString() );
			ViewManager.Instance().SetMethod( delegate{ StartLoginFacebook( mFacebookDataComplete ); } );
			return;
		}

		// The list is replaced with the pending requests. ReadFacebookMessageData then consumes it
		// one item at a time.
		mMessageDataList = FacebookUtil.DeserializeMessage(result.Text);
		ReadFacebookMessageData ();
	}

	void ReadFacebookMessageData()
	{
		AppSetting.Log( "Facebook - ReadFacebookMessageData" );

		// 모든 읽지 않은 메시지는 다 불러오게 수정됨
		if (mMessageDataList != null && mMessageDataList.Count > 0) {
			// Requests are deleted one at a time. Each delete's callback calls back into this
			// method, so the loop ends when the list is empty.
			mFacebookMessageData = mMessageDataList[0];
			mMessageDataList.RemoveAt(0);
			FB.API (mFacebookMessageData.requestId, HttpMethod.DELETE, CallbackReadFacebookMessageData);
		} else {
			mFacebookMessageData = null;
			if( mFacebookDataComplete != null )
			{
				// The saved send times are reloaded just before the chain's final callback.
				LoadSendMessageAtTime();
				mFacebookDataComplete();
			}
			
		}
	}

	void CallbackReadFacebookMessageData( FBResult result )
	{
		// 읽지 않은 메시지 가지고 오기 실패 시 처리
		if (result.Error != null) {
			// A failed delete stops the loop. The remaining requests stay in mMessageDataList
			// until the retry reloads the list.
			ViewManager.Instance().ShowMessagePopup( MessageTitleType.ERROR, MessageButtonType.OK, result.Error.ToString() );
			ViewManager.Instance().SetMethod( delegate{ StartLoginFacebook( mFacebookDataComplete ); } );
		} else {
			// 읽지 않음 메시지 삭제 시 리워드 선물 메일함에 발송
			if (mFacebookMessageData != null) {
				// Each successfully deleted request adds one reward of type "t", value 1, with the
				// request's message as its text.
				GameData.RewardData.SendRewardData("t", 1,
				                                   string.Empty, mFacebookMessageData.message);
			}
			
			ReadFacebookMessageData ();
		}
	}
	// 랭킹 정보 읽기


	public void LoadTotalRankData( System.Action nextProcess )
	{ 
		// Both success and failure call nextProcess, so rank loading never blocks the next step.
		System.Action<JSONNode> onComplete2 = delegate(JSONNode root) {
			mRankData_Total_MyData = root["my_rank"];
			mRankData_Total_List = root["total_rank"].AsArray;
			nextProcess();
		};
		System.Action onError2 = delegate {
			nextProcess();
		};
		ServerProcess.Instance.SendRankInfo( onComplete2, onError2 );
	}
	
	// 로그인
	public void SendLogin( string id, int isGuest, int isJoin, System.Action complete )
	{
		System.Action<JSONNode> onComplete = delegate( JSONNode root ) {
			// Every field comes from the list object of the response. A missing key parses as 0 or
			// empty through SimpleJSON's accessors.
			mCoin = root[ResponseJsonKeys.LIST]["coin"].AsInt;
			mTicket = root[ResponseJsonKeys.LIST]["ticket"].AsInt;
			mBingo = root[ResponseJsonKeys.LIST]["bingoCnt"].AsInt;
			// Shared base cap. mTicketMaxCount is later derived from it by adding the stamp
			// passive bonus.
			GameData.GameInfo.TICKET_MAX_COUNT = root[ResponseJsonKeys.LIST]["ticketMaxCount"].AsInt;

			mAttackItemMaxCount = ConvertItemMaxCountToLocal( root[ResponseJsonKeys.LIST]["itemMaxCount"].Value );

			mSpotId = (string)root[ResponseJsonKeys.LIST]["spotEventId"];
			mHeartRegenAt = root[ResponseJsonKeys.LIST]["regenTime"].AsDouble;

			mAttendanceDay = root[ResponseJsonKeys.LIST]["attendanceDay"].AsInt;
			mAttendanceTime = root[ResponseJsonKeys.LIST]["attendanceTime"].AsDouble;

			// Time
			GameData.RealData.StartServerTime = root[ResponseJsonKeys.LIST]["serverTime"].AsDouble;
			// The server time and the local real-time reading are recorded together here.
			GameData.RealData.StartRealTime = RealTimer.Instance.RealTime;

			// Message Reset
			int reactivateUser = root[ResponseJsonKeys.LIST]["reactivateUser"].AsInt;
			// A value of 1 wipes the locally stored gift messages.
			if(reactivateUser == 1)
			{
				GameDataHandler.instance.mGiftMessages.Clear();
			}
				
			// 페이스북 로그인으로 넘어가면 비로그인 아이디는 더이상 사용하지 않는다.
			if( FB.IsLoggedIn )
				LocalGuestId = string.Empty;
			else
				mNickname = LocalGuestId;

			// Review Event
			string extInfoToString = (string)root[ResponseJsonKeys.LIST]["extInfo"];
			// An empty extInfo means state 0. Any other value must parse as an int.
			mReviewEventState = string.IsNullOrEmpty(extInfoToString) ? 0 : int.Parse(extInfoToString);

			// Stamp
			mStampDataList = ConvertStampToLocal( root[ResponseJsonKeys.LIST]["stamp"].Value );

			mStampMarkDataList = ConvertStampMarkToLocal( root[ResponseJsonKeys.LIST]["event"].Value );

			// Item
			mItemDataList = ConvertItemToLocal( root[ResponseJsonKeys.LIST]["attackItem"].Value );

			// Ticket
			int additionalTicket = GameDataHandler.instance.mInGameInfo.GetStampPassiveAbilityValue(Constants.GameDefines.StampPassiveAbility.ADD_TICEKT_STORAGE_COUNT);
			// Recomputed after the stamp list is replaced, as every method that replaces
			// mStampDataList also does.
			mTicketMaxCount = GameData.GameInfo.TICKET_MAX_COUNT + GameDataHandler.instance.mInGameInfo.GetStampPassiveAbilityValue(Constants.GameDefines.StampPassiveAbility.ADD_TICEKT_STORAGE_COUNT);

			complete();
		};
		
		ServerProcess.Instance.SendLogin( id, isGuest, isJoin, onComplete );
	}
	

	// 클라이언트에서 다시 유저 로그인시에
	public void SendJoinGuest( System.Action complete )
	{
		System.Action<JSONNode> onComplete = delegate(JSONNode root) {
			// Message Reset
			GameDataHandler.instance.mGiftMessages.Clear();
			// 서버에서 만든 유니크 아티디를 저장한다.
			LocalGuestId = (string)root[ResponseJsonKeys.LIST]["user_id"];

			mCoin = root[ResponseJsonKeys.LIST]["coin"].AsInt;
			mTicket = root[ResponseJsonKeys.LIST]["ticket"].AsInt;
			mBingo = root[ResponseJsonKeys.LIST]["bingoCnt"].AsInt;
			mSpotId = (string)root[ResponseJsonKeys.LIST]["spotEventId"];

			GameData.GameInfo.TICKET_MAX_COUNT = root[ResponseJsonKeys.LIST]["ticketMaxCount"].AsInt;
			mAttackItemMaxCount = ConvertItemMaxCountToLocal( root[ResponseJsonKeys.LIST]["itemMaxCount"].Value );

			mHeartRegenAt = root[ResponseJsonKeys.LIST]["regenTime"].AsDouble;

			mAttendanceDay = root[ResponseJsonKeys.LIST]["attendanceDay"].AsInt;
			mAttendanceTime = root[ResponseJsonKeys.LIST]["attendanceTime"].AsDouble;

			// Time
			GameData.RealData.StartServerTime = root[ResponseJsonKeys.LIST]["serverTime"].AsDouble;
			GameData.RealData.StartRealTime = RealTimer.Instance.RealTime;
			
			// 로그인 시 닉네임은 동일하게 부여한다.
			if( !FB.IsLoggedIn )
				mNickname = LocalGuestId;

			// Review Event
			string extInfoToString = (string)root[ResponseJsonKeys.LIST]["extInfo"];
			mReviewEventState = string.IsNullOrEmpty(extInfoToString) ? 0 : int.Parse(extInfoToString);

			// Rank
			mRank = 0;

			// Stamp
			mStampDataList = ConvertStampToLocal( (string)root[ResponseJsonKeys.LIST]["stamp"] );

			mStampMarkDataList = ConvertStampMarkToLocal( (string)root[ResponseJsonKeys.LIST]["event"] );

			// Item
			mItemDataList = ConvertItemToLocal( (string)root[ResponseJsonKeys.LIST]["attackItem"] );

			// Ticket
			mTicketMaxCount = GameData.GameInfo.TICKET_MAX_COUNT + GameDataHandler.instance.mInGameInfo.GetStampPassiveAbilityValue(Constants.GameDefines.StampPassiveAbility.ADD_TICEKT_STORAGE_COUNT);

			complete();
		};

		ServerProcess.Instance.SendJoinGuest( onComplete );
	}
	
	// 게임 내 데이터 전체 업데이트
	public void SendAllData( long coin, int ticket, int bingo, string spotId, int attendanceDay, double attendanceTime, string eventVer, double eventUpdateAt, List<GameData.StampData> stampDataList, List<int> itemDataList, List<int> eventDataList, System.Action complete )
	{	
		// Tickets are recounted first, so the server receives the regenerated count and
		// regeneration start, not the raw ticket argument.
		RecountingTicketData ticketData = RecountingTicket(ticket);
		// String values are wrapped in single quotes, directly for the spot id and by the Convert*
		// helpers for lists, giving for example "COIN;500,TICKET;4,...,STAMP;'1_0_2',...".
		string query = string.Format ("COIN;{0},TICKET;{1},BINGO_COUNT;{2},SPOT_EVT_ID;\'{3}\',HEART_REGEN_AT;{4},ATTENDANCE_DAY;{5},ATTENDANCE_TIME;{6},STAMP;{7},ATTACK_ITEM;{8},EVENT;{9}", 
		                              coin, ticketData.ticket, bingo, spotId, ticketData.regenAt, attendanceDay, attendanceTime, ConvertStampToServer(stampDataList), ConvertItemToServer(itemDataList), ConvertEventToServer(eventVer, eventUpdateAt, eventDataList));

		System.Action onComplete = delegate {
			mCoin = coin;
			mTicket = ticketData.ticket;
			mBingo = bingo;
			mSpotId = spotId;
			mHeartRegenAt = ticketData.regenAt;
			mAttendanceDay = attendanceDay;
			mAttendanceTime = attendanceTime;
			mStampDataList = stampDataList;
			// The ticket cap is recomputed after the stamp list is replaced.
			mTicketMaxCount = GameData.GameInfo.TICKET_MAX_COUNT + GameDataHandler.instance.mInGameInfo.GetStampPassiveAbilityValue(Constants.GameDefines.StampPassiveAbility.ADD_TICEKT_STORAGE_COUNT);
			mItemDataList = itemDataList;
			mEventVer = eventVer;
			mEventUpdateAt = eventUpdateAt;
			mEventDataList = eventDataList;
			complete();
		};
		
		ServerProcess.Instance.SendUpdateUserData( query, onComplete );
	}

	// 모든 유저 데이터 가지고 오기
	public void UpdateAllData( System.Action complete )
	{
		// Calls complete at once without any server request.
		complete();
	}

	// 서버 시간 가지고 오기
	public void UpdateServerTime( System.Action complete )
	{
		// Calls complete at once. Server time is not fetched here.
		complete ();
	}
		
	// 게임 내 티켓 데이터 업데이트
	public void SendTicket( int ticket, System.Action complete )
	{
		// Recounts before sending, so tickets regenerated since mHeartRegenAt are saved together
		// with the new regeneration start.
		RecountingTicketData ticketData = RecountingTicket(ticket);
		string query = string.Format ("TICKET;{0},HEART_REGEN_AT;{1}", ticketData.ticket, ticketData.regenAt);
		
		System.Action onComplete = delegate {
			mTicket = ticketData.ticket;
			mHeartRegenAt = ticketData.regenAt;
			complete();
		};

		ServerProcess.Instance.SendUpdateUserData( query, onComplete );
	}

	// 게임 내 코인 데이터 업데이트
	public void SendCoin( long coin, System.Action complete )
	{
		// Numeric values go unquoted, for example "COIN;380".
		string query = "COIN;" + coin;

		System.Action onComplete = delegate {
			mCoin = coin;
			complete();
		};
		
		ServerProcess.Instance.SendUpdateUserData( query, onComplete );
	}

	// 빙고 카운트 업데이트
	public void SendBingo( int bingo, System.Action complete )
	{
		string query = "BINGO_COUNT;" + bingo;
		
		System.Action onComplete = delegate {
			mBingo = bingo;
			// The only Send* method whose callback may be null.
			if( complete != null )
				complete();
		};
		
		ServerProcess.Instance.SendUpdateUserData( query, onComplete );
	}

	// 출석 카운트 업데이트
	public void SendAttendance( int day, double time, System.Action complete )
	{
		string query = string.Format ("ATTENDANCE_DAY;{0},ATTENDANCE_TIME;{1}", day, time);
		
		System.Action onComplete = delegate {
			mAttendanceDay = day;
			mAttendanceTime = time;
			complete();
		};

		ServerProcess.Instance.SendUpdateUserData( query, onComplete );
	}

	// Spot Id
	public void SendSpotId( string spotId, System.Action complete )
	{
		string query = "SPOT_EVT_ID;" + spotId;

		System.Action onComplete = delegate {
			mSpotId = spotId;
			complete();
		};

		ServerProcess.Instance.SendUpdateUserData( query, onComplete );
	}

	// 리뷰 이벤트 업데이트
	public void SendReviewEventState( int reviewEventState, System.Action complete, System.Action error )
	{
		string query = "EXT_INFO;" + reviewEventState;

		System.Action onComplete = delegate {
			mReviewEventState = reviewEventState;
			complete();
		};
		
		// The error callback is passed to the server call. mReviewEventState changes only on
		// success.
		ServerProcess.Instance.SendUpdateUserData( query, onComplete, error );
	}

	// 스탬프 업데이트
	public void SendStamp( List<GameData.StampData> stampDataList, System.Action complete )
	{
		// Updates the stamp list, then recomputes the ticket cap in the success callback.
		string query = "STAMP;" + ConvertStampToServer(stampDataList);

		System.Action onComplete = delegate {
			mStampDataList = stampDataList;
			mTicketMaxCount = GameData.GameInfo.TICKET_MAX_COUNT + GameDataHandler.instance.mInGameInfo.GetStampPassiveAbilityValue(Constants.GameDefines.StampPassiveAbility.ADD_TICEKT_STORAGE_COUNT);
			complete();
		};
		
		ServerProcess.Instance.SendUpdateUserData( query, onComplete );
	}

	// 아이템 업데이트
	public void SendItem( List<int> itemDataList, System.Action complete )
	{
		string query = "ATTACK_ITEM;" + ConvertItemToServer(itemDataList);

		System.Action onComplete = delegate {
			mItemDataList = itemDataList;
			complete();
		};
		
		ServerProcess.Instance.SendUpdateUserData( query, onComplete );
	}

	// 이벤트 업데이트
	public void SendEvent( string eventVer, double eventUpdateAt, List<int> eventDataList, System.Action complete )
	{
		string query = "EVENT;" + ConvertEventToServer(eventVer, eventUpdateAt, eventDataList);

		System.Action onComplete = delegate {
			mEventVer = eventVer;
			mEventUpdateAt = eventUpdateAt;
			mEventDataList = eventDataList;

			complete();
		};
		
		ServerProcess.Instance.SendUpdateUserData( query, onComplete );
	}

	// 선물 받기
	public void SendReward( long coin, int ticket, List<GameData.StampData> stampDataList, List<GameData.StampMarkData> stampMarkDataList, List<int> itemDataList, System.Action complete, System.Action error=null )
	{
		RecountingTicketData ticketData = RecountingTicket(ticket);
		// Here the EVENT field carries the stamp-mark counts from ConvertStampMarkToServer, while
		// SendAllData and SendEvent fill EVENT with ConvertEventToServer output.
		string query = string.Format("COIN;{0},TICKET;{1},HEART_REGEN_AT;{2},STAMP;{3},ATTACK_ITEM;{4},EVENT;{5}", 
		                              coin, ticketData.ticket, ticketData.regenAt, ConvertStampToServer(stampDataList), ConvertItemToServer(itemDataList), ConvertStampMarkToServer(stampMarkDataList));
		
		System.Action onComplete = delegate {

			mCoin = coin;
			mTicket = ticketData.ticket;
			mHeartRegenAt = ticketData.regenAt;
			mStampDataList = stampDataList;
			mTicketMaxCount = GameData.GameInfo.TICKET_MAX_COUNT + GameDataHandler.instance.mInGameInfo.GetStampPassiveAbilityValue(Constants.GameDefines.StampPassiveAbility.ADD_TICEKT_STORAGE_COUNT);
			mItemDataList = itemDataList;
			mStampMarkDataList = stampMarkDataList;
			complete();
		};
		
		ServerProcess.Instance.SendUpdateUserData( query, onComplete, error );
	}

	public void SendReward( GameData.SendRewardData data, System.Action onComplete, System.Action onError = null )
	{
		// Unpacks a SendRewardData object into the overload above.
		SendReward (data.coin, data.ticket, data.stampDataList, data.stampMarkDataList, data.itemDataList, onComplete, onError);
	}

	// 게임 시작
	public void SendGameStart( int useTicket, System.Action complete, System.Action error=null )
	{
		double regenAt = 0;
		RecountingTicketData ticketData = RecountingTicket( mTicket );
		// When the player is at or above the cap, regeneration has been paused, so the clock
		// restarts at the current server time. Otherwise the recounted start is kept. Example: 5
		// of 5 tickets with 1 used sends ticket 4 and regenAt set to now.
		if (ticketData.ticket >= mTicketMaxCount) {
			regenAt = GameData.RealData.ServerTime;
		} else {
			regenAt = ticketData.regenAt;
		}

		// The ticket count is reduced after recounting, so regenerated tickets are counted before
		// the cost is taken.
		ticketData.ticket -= useTicket;

		string query = string.Format("TICKET;{0},HEART_REGEN_AT;{1}", 
		                              ticketData.ticket, regenAt);
		
		System.Action onComplete = delegate {
			mTicket = ticketData.ticket;
			mHeartRegenAt = regenAt;
			complete();
		};
		ServerProcess.Instance.SendUpdateUserData( query, onComplete, error );
	}

	// 게임 결과 업데이트
	public void SendGameResult( long coin, int ticket, int bingo, List<int> itemDataList, List<GameData.StampMarkData> stampMarkDataList, System.Action complete, System.Action error=null )
	{
		// Unlike the ticket-changing calls above, this sends the ticket value without recounting
		// and leaves mHeartRegenAt as it is.
		string query = string.Format("COIN;{0},TICKET;{1},BINGO_COUNT;{2},ATTACK_ITEM;{3},EVENT;{4}", 
		                              coin, ticket, bingo, ConvertItemToServer(itemDataList), ConvertStampMarkToServer(stampMarkDataList));
		
		System.Action onComplete = delegate {
			mCoin = coin;
			mTicket = ticket;
			mBingo = bingo;
			mItemDataList = itemDataList;
			mStampMarkDataList = stampMarkDataList;
			complete();
		};
		
		ServerProcess.Instance.SendUpdateUserData( query, onComplete, error );
	}
	
	// 티켓 구입
	public void SendBuyTicket( long coin, int ticket, System.Action complete, System.Action error )
	{
		// The ticket argument is recounted before sending, so purchased tickets are added on top
		// of regeneration.
		RecountingTicketData ticketData = RecountingTicket(ticket);
		string query = string.Format ("COIN;{0},TICKET;{1},HEART_REGEN_AT;{2}", coin, ticketData.ticket, ticketData.regenAt);
		
		System.Action onComplete = delegate {
			mCoin = coin;
			mTicket = ticketData.ticket;
			mHeartRegenAt = ticketData.regenAt;
			complete();
		};

		ServerProcess.Instance.SendUpdateUserData( query, onComplete, error );
	}

	// 마크 추가
	public void SendAddMark( List<GameData.StampMarkData> stampMarkDataList, System.Action complete, System.Action error )
	{
		string query = "EVENT;" + ConvertStampMarkToServer(stampMarkDataList);
		
		System.Action onComplete = delegate {
			mStampMarkDataList = stampMarkDataList;
			complete();
		};
		
		ServerProcess.Instance.SendUpdateUserData( query, onComplete, error );
	}

	// 스탬프 구입
	public void SendBuyStamp( long coin, List<GameData.StampData> stampDataList, System.Action complete, System.Action error )
	{
		string query = "COIN;" + coin + ",STAMP;" + ConvertStampToServer(stampDataList);
		
		System.Action onComplete = delegate {
			mCoin = coin;
			mStampDataList = stampDataList;

			mTicketMaxCount = GameData.GameInfo.TICKET_MAX_COUNT + GameDataHandler.instance.mInGameInfo.GetStampPassiveAbilityValue(Constants.GameDefines.StampPassiveAbility.ADD_TICEKT_STORAGE_COUNT);
			
			complete();
		};
		
		ServerProcess.Instance.SendUpdateUserData( query, onComplete, error );
	}

	// 아이템 구입
	public void SendBuyItem( long coin, List<int> itemDataList, System.Action complete, System.Action error )
	{
		// PlayUpdateData also uses this call to upload pending play data.
		string query = "COIN;" + coin + ",ATTACK_ITEM;" + ConvertItemToServer(itemDataList);
		
		System.Action onComplete = delegate {
			mCoin = coin;
			mItemDataList = itemDataList;
			complete();
		};
		
		ServerProcess.Instance.SendUpdateUserData( query, onComplete, error );
	}


	// 해당 스탬프 가지고 오기
	public GameData.StampData GetStampData( int stampIndex )
	{ 
		// Throws ArgumentOutOfRangeException when stampIndex is outside the list.
		return mStampDataList[stampIndex];
	}

	// 현재 선택된 스탬프 가지고 오기
	public GameData.StampData GetCurrentStampData()
	{
		// Combines the persisted CurrentStampIndex with the stamp list loaded from the server.
		return mStampDataList[CurrentStampIndex];
	}

	
	public List<int> CloneItemMaxCount()
	{
		List<int> output = new List<int>();
		// Copies each count into a new list. Send* methods store whichever list they are given, so
		// callers can edit the copy without changing held state before the server confirms.
		for (int i = 0; i < mAttackItemMaxCount.Count; i++) {
			output.Add( mAttackItemMaxCount[i] );
		}
		return output;
	}

	public List<GameData.StampData> CloneStampDataList()
	{
		List<GameData.StampData> output = new List<GameData.StampData>();
		for( int i=0; i<mStampDataList.Count; i++ )
		{
			// Builds new StampData objects, so editing the copy's states does not touch the held
			// list.
			output.Add( new GameData.StampData(  mStampDataList[i].mIndex, mStampDataList[i].mState ) );
		}
		return output;
	}

	public List<GameData.StampMarkData> CloneStampMarkDataList( List<GameData.StampMarkData> list = null )
	{
		// With no argument, the player's current marks are copied.
		if (list == null) {
			list = mStampMarkDataList;
		}
		List<GameData.StampMarkData> output = new List<GameData.StampMarkData>();
		for( int i=0; i<list.Count; i++ )
		{
			output.Add( new GameData.StampMarkData(  list[i].mIndex, list[i].mCount ) );
		}
		return output;
	}

	public List<int> CloneItemDataList()
	{
		List<int> output = new List<int>();
		for( int i=0; i<mItemDataList.Count; i++ )
		{
			output.Add( mItemDataList[i] );
		}
		return output;
	}

	public List<int> ConvertItemMaxCountToLocal( string data )
	{
		List<int> result = new List<int> ();
		// Empty or null input gives an empty list. Otherwise "5_3_10" becomes [5, 3, 10], and a
		// piece that is not a number makes int.Parse throw.
		if (string.IsNullOrEmpty (data)) 
		{
			return result;
		}

		if (!string.IsNullOrEmpty (data)) {
			string[] split_stamp = data.Split("_".ToCharArray());
			for (int i=0; i<split_stamp.Length; i++) {
				result.Add(int.Parse(split_stamp[i]));
			}
		}
		return result;
	}

	public string ConvertItemMaxCountToServer( List<int> list )
	{
		string result = string.Empty;

		for (int i=0; i<list.Count; i++) {
			result += list[i];
			// Adds the underscore only between items, so [5, 3, 10] becomes '5_3_10' and an empty
			// list becomes ''.
			if(i < list.Count-1)
				result += "_";
		}
		return "\'" + result + "\'";
	}

	// string to List
	public List<GameData.StampData> ConvertStampToLocal( string stampData )
	{
		List<GameData.StampData> result = new List<GameData.StampData>();
		if (string.IsNullOrEmpty (stampData))
		{
			return result;
		}

		if (!string.IsNullOrEmpty(stampData)) {
			string[] split_stamp = stampData.Split("_".ToCharArray());
			for (int i=0; i<split_stamp.Length; i++) {
				// Each stamp's index is its position in the string, so "1_0_2" gives stamp 0 in
				// state 1, stamp 1 in state 0 and stamp 2 in state 2.
				result.Add(new GameData.StampData(i, int.Parse(split_stamp[i])));
			}
		}

		return result;
	}

	// List to string
	public string ConvertStampToServer( List<GameData.StampData> stampData )
	{
		string result = string.Empty;
		
		for (int i=0; i<stampData.Count; i++) {
			// Writes only the states. Position stands for the index, so the list must stay in
			// index order to round-trip through ConvertStampToLocal.
			result += stampData [i].mState;
			if(i < stampData.Count-1)
				result += "_";
		}

		return "\'" + result + "\'";
	}
	
	// string to List
	public List<GameData.StampMarkData> ConvertStampMarkToLocal( string stampData )
	{
		List<GameData.StampMarkData> result = new List<GameData.StampMarkData>();
		if (string.IsNullOrEmpty (stampData))
		{
			return result;
		}
		
		if (!string.IsNullOrEmpty(stampData)) {
			string[] split_stamp = stampData.Split("_".ToCharArray());
			for (int i=0; i<split_stamp.Length; i++) {
				// As with stamps, each mark's index is its position and each value is its count.
				result.Add(new GameData.StampMarkData(i, int.Parse(split_stamp[i])));
			}
		}
		
		return result;
	}
	
	// List to string
	public string ConvertStampMarkToServer( List<GameData.StampMarkData> stampData )
	{
		string result = string.Empty;
		
		for (int i=0; i<stampData.Count; i++) {
			// Writes only the counts, in list order, so the index of each mark is set by its
			// position.
			result += stampData[i].mCount;
			if(i < stampData.Count-1)
				result += "_";
		}
		
		return "\'" + result + "\'";
	}

	// string to List
	public List<int> ConvertItemToLocal( string itemData )
	{
		List<int> result = new List<int>();
		if (string.IsNullOrEmpty (itemData))
		{
			return result;
		}

		if (!string.IsNullOrEmpty(itemData)) {
			string[] split_item = itemData.Split("_".ToCharArray());
			for (int i=0; i<split_item.Length; i++) {
				// Same format as ConvertItemToServer, so "2_0_7" round-trips to [2, 0, 7].
				result.Add(int.Parse(split_item[i]));
			}
		}

		return result;
	}

	// List to string
	public string ConvertItemToServer( List<int> itemData )
	{
		string result = string.Empty;
		
		for (int i=0; i<itemData.Count; i++) {
			result += itemData [i];
			if(i < itemData.Count-1)
				result += "_";
		}
		
		return "\'" + result + "\'";
	}
	
	// string to List
	public void ConvertEventToLocal( ref string ver, ref double updateAt, ref List<int> list, string eventData )
	{
		// Adds each underscore-separated integer to list without clearing it first. eventData must
		// not be null.
		string[] split = eventData.Split("_".ToCharArray());

		for (int i=0; i<split.Length; i++) {
			list.Add(int.Parse(split [i]));
		}
	}
	
	// List to string
	public string ConvertEventToServer( string ver, double updateAt, List<int> list )
	{
		string result = string.Empty;

		// Example: version "3", time 1000 and list [1, 0, 2] give '3/1000/1_0_2'. An empty list
		// still leaves the trailing slash, as in '3/1000/'.
		result += ver + "/" + updateAt + "/";
		
		for (int i=0; i<list.Count; i++) {
			result += list [i];
			if(i < list.Count-1)
				result += "_";
		}
		
		return "\'" + result + "\'";
	}
}
