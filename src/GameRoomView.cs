/*
 * Runs the waiting-room screen shown before a match starts. Every enable resets the screen and
 * seeds a timer-driven estimate of how many players have arrived, which CheckMessage advances
 * while the real peer count comes from GameDataHandler. OnUpdate receives numbered notifications
 * from the view system, and each one adjusts the counts, the master id or the screen. Flag 108
 * fills the user table and starts a short delay. The screen then fades into the Play view through
 * GoPlay. Network errors, failed joins and leaving the room all clear peer data and return to the
 * lobby through the same steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameRoomView : ViewBase, ViewEventHandler.IViewEventListener
{
    /// <summary>
    /// Number of user slot children cached in Awake, so UserInfo0 to UserInfo7 must all exist under
    /// UserTable.
    /// </summary>
    private const int MAX_SLOT_COUNT = 8;
    /// <summary>
    /// Slots shown when the room level is 2. The other levels show all MAX_SLOT_COUNT slots.
    /// </summary>
    private const int VIP_SLOP_COUNT = 4;

    /// <summary>
    /// The UserTable child, cached once in Awake.
    /// </summary>
    private GameObject mUserInfoTable;
    /// <summary>
    /// Peer count copied from GameDataHandler after each roster change; RefreshUserList fills
    /// exactly this many slots.
    /// </summary>
    private int mUserCount;

    /// <summary>
    /// Net id of the room master. RefreshUserList compares each peer against it to show the master
    /// marker.
    /// </summary>
    private uint mCurrentMasterId = 0;

    /// <summary>
    /// One row per room level (0, 1, 2), one column per slot. Initialize picks the row with
    /// mRoomLevel. In row 2 only the first four entries belong to visible slots, because level 2
    /// deactivates slots 4 to 7.
    /// </summary>
    private Vector2[,] mUserSlotPositions = new Vector2[3, MAX_SLOT_COUNT] { 
        {   new Vector2(0, 0), new Vector2(0, -51), new Vector2(0, -102), new Vector2(0, -153), 
            new Vector2(0, -204), new Vector2(0, -255), new Vector2(0, -306), new Vector2(0, -357)
        }, 
        {
            new Vector2(0, 0), new Vector2(0, -51), new Vector2(0, -102), new Vector2(0, -153), 
            new Vector2(0, -204), new Vector2(0, -255), new Vector2(0, -306), new Vector2(0, -357)
        }, 
        {
            new Vector2(0, -102), new Vector2(0, -153), new Vector2(0, -204), new Vector2(0, -255) ,
            new Vector2(999, 999), new Vector2(999, 999), new Vector2(999, 999), new Vector2(999, 999)

        } 
    };

    /// <summary>
    /// Filled in child-index order, so entry i is the UserInfo{i} child and shows peer i.
    /// </summary>
    private List<UserInfoItem> mUserInfoList = new List<UserInfoItem>();

    /// <summary>
    /// Real time when Initialize ran; GetPlayerCountAtTime measures elapsed time from here.
    /// </summary>
    private float mStartTime;
    /// <summary>
    /// Seconds allotted to each missing player. It is zero when the room was already full at
    /// Initialize.
    /// </summary>
    private float mRefTime;
    /// <summary>
    /// Peer count at Initialize, the base of the time-based estimate.
    /// </summary>
    private int mStartPlayerCount;
    /// <summary>
    /// Player count currently shown in the waiting message. Timed estimates and real joins both
    /// advance it, one at a time.
    /// </summary>
    private int mCurrentPlayerCount;

    /// <summary>
    /// Label position for each tip, in the same order as mTipsMessage. The Vector3 values are
    /// stored as Vector2, so their z is dropped.
    /// </summary>
    private Vector2[] mTipsPosition = new Vector2[]{        
        	new Vector3(-115, -276),
            new Vector3(-15, -255),
            new Vector3(-30, -255),
            new Vector3(-30, -255),
            new Vector3(-30, -255),
            new Vector3(-46, -255),
            new Vector3(0, -255),
            new Vector3(12, -255),
            new Vector3(-2, -255),
            new Vector3(30, -255),
            new Vector3(-50, -255),
            new Vector3(18, -255),
            new Vector3(10, -255),
            new Vector3(-84, -260)
    };

    /// <summary>
    /// Sprite names for the tip images; ShowTip uses the same index into this array, mTipsPosition
    /// and LOBBYROOM_TIP_MESSAGE_LIST.
    /// </summary>
    private string[] mTipsMessage = new string[] { 
            "06[gameroom]_14_tip_0", 
            "06[gameroom]_14_tip_1", 
            "06[gameroom]_14_tip_2", 
            "06[gameroom]_14_tip_3", 
            "06[gameroom]_14_tip_4", 
            "06[gameroom]_14_tip_5", 
            "06[gameroom]_14_tip_6", 
            "06[gameroom]_14_tip_7", 
            "06[gameroom]_14_tip_8", 
            "06[gameroom]_14_tip_9", 
            "06[gameroom]_14_tip_10", 
            "06[gameroom]_14_tip_11", 
            "06[gameroom]_14_tip_12", 
            "06[gameroom]_14_tip_13",};

    private void Awake()
    {
        // The children found here and below must exist, or the lookup fails while Awake is still
        // running.
        mUserInfoTable = transform.FindChild("UserTable").gameObject;

        for (int i = 0; i < MAX_SLOT_COUNT; i++)
        {
            UserInfoItem userInfoItem = mUserInfoTable.transform.FindChild("UserInfo" + i)
                .GetComponent<UserInfoItem>();

            mUserInfoList.Add(userInfoItem);
            // Each slot is initialized and hidden once here. Later enables only reposition the
            // slots, lock them and choose which are visible.
            userInfoItem.Initialize();
            userInfoItem.gameObject.SetActive(false);
        }

        // Registers for OnViewEvent, which ignores events while this object is inactive.
        ViewEventHandler.instance.AddListener(this);

        transform.FindChild("Notice").GetComponent<UILabel>().text = StringTable.LOBBYROOM_NOTICE_MESSAGE;
        transform.FindChild("Description").GetComponent<UILabel>().text = StringTable.LOBBYROOM_DESCRIPTION_MESSAGE;
        transform.FindChild("TitleMessage").GetComponent<UILabel>().text = StringTable.LOBBYROOM_TITLE_MESSAGE;
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
        }
    }

    /// <summary>
    /// Advances the shown count by one at most per cycle. Each cycle waits about mRefTime, plus or
    /// minus up to 4 seconds. If the time-based estimate is above the shown count, the shown count
    /// goes up by one. When it reaches the room size the coroutine stops. Otherwise it restarts
    /// itself by name.
    /// </summary>
    private IEnumerator CheckMessage()
    {
        yield return new WaitForSeconds(mRefTime + Random.Range(-4f, 4f));

        if (GetPlayerCountAtTime() > mCurrentPlayerCount)
        {
            mCurrentPlayerCount++;

            // Once the shown count reaches the room size, the message shows the room size and the
            // loop ends.
            if (mCurrentPlayerCount >= GameDataHandler.instance.mPlayerInfo.mPlayerCount)
            {
                SetMessage(string.Format(StringTable.GAMEROOM_WAITING_WORDS, GameDataHandler.instance.mPlayerInfo.mPlayerCount));
                yield break;
            }
            else
            {
                SetMessage(
                    string.Format(StringTable.GAMEROOM_WAITING_WORDS, mCurrentPlayerCount));
            }
        }

        // Started by string name so that StopCoroutine("CheckMessage") in flag 110 can stop it.
        StartCoroutine("CheckMessage");
    }

    private void OnEnable()
    {
        // Runs on every enable, so reopening the view resets the timers, slots and messages.
        Initialize();
    }

    /// <summary>
    /// Estimates arrivals as the start count plus one per full mRefTime elapsed. Example: start 2,
    /// mRefTime 10, 25 seconds elapsed gives 2 + 2 = 4.
    /// </summary>
    private int GetPlayerCountAtTime()
    {
        float deltaTime = RealTimer.Instance.RealTime - mStartTime;

        // With no players missing at start, the estimate is the full room size. This also keeps
        // the division below from dividing by zero.
        if (mRefTime <= 0) return GameDataHandler.instance.mPlayerInfo.mPlayerCount;

        int count = (int)(deltaTime / mRefTime);

        return mStartPlayerCount + count;
    }

    protected override VisibleFlag GetInitialVisible()
    {
        return VisibleFlag.INVISIBLE;
    }

    public override void OnUpdate()
    {
    }

    /// <summary>
    /// Shows or hides the five waiting-message children together after an optional delay in
    /// seconds.
    /// </summary>
    private IEnumerator ShowMessage(bool isActive, float delay = 0)
    {
        yield return new WaitForSeconds(delay);

        if (isActive)
        {
            transform.FindChild("JoinMessage").gameObject.SetActive(true);
            transform.FindChild("Notice").gameObject.SetActive(true);
            transform.FindChild("MsgBackground").gameObject.SetActive(true);
            transform.FindChild("Loading").gameObject.SetActive(true);
            transform.FindChild("Description").gameObject.SetActive(true);
        }
        else
        {
            transform.FindChild("JoinMessage").gameObject.SetActive(false);
            transform.FindChild("Notice").gameObject.SetActive(false);
            transform.FindChild("MsgBackground").gameObject.SetActive(false);
            transform.FindChild("Loading").gameObject.SetActive(false);
            transform.FindChild("Description").gameObject.SetActive(false);
        }
    }

    private void SetMessage(string message)
    {
        transform.FindChild("JoinMessage").GetComponent<UILabel>().text = message;
    }

    /// <summary>
    /// The index must be valid for mTipsMessage, mTipsPosition and LOBBYROOM_TIP_MESSAGE_LIST. The
    /// sprite is resized to its native size before the label is moved to that tip's position.
    /// </summary>
    private void ShowTip(bool isActive, int index)
    {
        GameObject TipsImege = transform.FindChild("Tip").gameObject;

        if (isActive)
        {
            if (!TipsImege.activeSelf)
            {
                TipsImege.SetActive(true);
            }

            TipsImege.GetComponent<UISprite>().spriteName = mTipsMessage[index];
            TipsImege.GetComponent<UISprite>().MakePixelPerfect();

            transform.FindChild("TipMessage").GetComponent<UILabel>().text = StringTable.LOBBYROOM_TIP_MESSAGE_LIST[index];

            transform.FindChild("TipMessage").transform.localPosition = mTipsPosition[index];
        }
        else
        {
            TipsImege.SetActive(false);
        }
    }

    public override void OnUpdate(int flag, object[] param)
    {
        switch (flag)
        {
            case 100:

                // A real join only bumps the displayed count when the time-based estimate has not
                // already shown this player, so real and simulated arrivals are not counted twice,
                // and never past the room's size.
                if (GetPlayerCountAtTime() < (mCurrentPlayerCount + 1) && mCurrentPlayerCount < GameDataHandler.instance.mPlayerInfo.mPlayerCount)
                {
                     SetMessage(
                        string.Format(StringTable.GAMEROOM_WAITING_WORDS, ++mCurrentPlayerCount));
                }

               // After the count check, the roster count is read fresh. If this client is master
               // and the room is full, the end-of-wait message goes out.
               mUserCount = GameDataHandler.instance.mPlayerInfo.GetPeerCount();

                GameRoomDocument gameRoomDocument = ViewManager.Instance().GetDocument<GameRoomDocument>("GameRoom");

                if (mUserCount == GameDataHandler.instance.mPlayerInfo.mPlayerCount && gameRoomDocument.mIsSelfMaster)
                {
                   SendEndWaitRoomMsg();
                }
                break;
            case 102:

                // Flag 102 carries a room index and a new room size. The size replaces
                // mPlayerCount, which later caps the shown count and the locked slots.
                uint roomIndex = (uint)param[0];

                int playerCount = (int)param[1];
                GameDataHandler.instance.mPlayerInfo.mPlayerCount = playerCount;

                mUserCount = GameDataHandler.instance.mPlayerInfo.GetPeerCount();

                break;
            case 103:

                // Flag 103 reports a join result. Zero hides the join popup and records the master
                // id from param[2]. Any other value shows the latency error, and its OK returns to
                // the lobby.
                int ret = (int)param[0];

                if (ret == 0)
                {
                    mUserCount =GameDataHandler.instance.mPlayerInfo.GetPeerCount();

                    GameObject popupJoinRoom = transform.FindChild("GameRoom - JoinRoom").gameObject;
                    popupJoinRoom.SetActive(false);

                    roomIndex = (uint)param[1];
                    uint masterId = (uint)param[2];
                    mCurrentMasterId = masterId;
                }
                else
                {
                    ViewManager.Instance().ShowMessagePopup(MessageTitleType.NETWORK_ERROR, MessageButtonType.OK, StringTable.NETWORK_ERROR_TOO_LATE_LATENCY_MESSAGE);

                    ViewManager.Instance().SetMethod(OnConfirmMessage_NetError, null);
                }
                break;
            case 105:

                 // Flag 105 means a peer left. param[1] becomes the master id, and the leaving
                 // peer is dropped from the roster.
                 uint outPeerId = (uint)param[0];

                 int peerIndex = GameDataHandler.instance.mPlayerInfo.GetIndex(outPeerId);

                 uint newMasterId = (uint)param[1];

                 mCurrentMasterId = newMasterId;

                GameDataHandler.instance.mPlayerInfo.RemoveInfo(outPeerId);

                mUserCount = GameDataHandler.instance.mPlayerInfo.GetPeerCount();

                // If this client is the new master, the document is flagged so that a later flag
                // 100 can send the end-of-wait message from here.
                if (NetConnector.instance.m_uiNetID == newMasterId)
                {
                    GameRoomDocument doc = ViewManager.Instance().GetDocument<GameRoomDocument>("GameRoom");

                    doc.mIsSelfMaster = true;
                }
                break;
            case 110:

                // Flag 110 freezes the shown count at the room size and hides the waiting messages
                // one second later. The loading indicator stays up until DelayTime turns it off.
                ViewManager.Instance().ShowLoading(true);

                StopCoroutine("CheckMessage");

                SetMessage(
                    string.Format(StringTable.GAMEROOM_WAITING_WORDS, GameDataHandler.instance.mPlayerInfo.mPlayerCount));

                StartCoroutine(ShowMessage(false, 1));
                break;
            //씬 로딩이 완료되었음.
            case 108:

                // Shows the room, fills the slots with the join animation, then waits 4 seconds
                // before fading into play.
                ShowRoom(true);

                NetConnector.instance.ForceNetworkActive(true);

                mUserCount = GameDataHandler.instance.mPlayerInfo.GetPeerCount();
                RefreshUserList(true);
                StartCoroutine(DelayTime(4));
                break;
            case 109:

                // Flag 109 applies the room size from param[0] only when the result in param[1] is
                // zero.
                int result = (int)param[1];

                if (result == 0)
                {

                    int playerCountAtMatching = (int)param[0];

                    GameDataHandler.instance.mPlayerInfo.mPlayerCount = playerCountAtMatching;
                }
                break;
            case 107:

                // Flag 107 uses the same return-to-lobby steps as OnConfirmMessage_NetError,
                // without hiding loading or the message box.
                GameDataHandler.instance.mPlayerInfo.RemoveAllPeerInfo();

                Close();
                ViewManager.Instance().GetParentView().OnUpdate(4, null);
                ViewManager.Instance().ShowChildView("Lobby", "LobbyRoom");

                break;
            case 106:

                ViewManager.Instance().ShowMessagePopup(MessageTitleType.NETWORK_ERROR, MessageButtonType.OK, StringTable.NETWORK_ERROR_TOO_LATE_LATENCY_MESSAGE);

                ViewManager.Instance().SetMethod(OnConfirmMessage_NetError, null);

                break;
        }
    }

    private void SendEndWaitRoomMsg()
    {
        MSG_C2S_END_WAIT_ROOM msg = new MSG_C2S_END_WAIT_ROOM();
        NetConnector.instance.SendData(msg);
    }

    private void Close()
    {
        GameRoomDocument doc = ViewManager.Instance().GetDocument<GameRoomDocument>("GameRoom");

        doc.ResetDocument();
    }

    /// <summary>
    /// Hides loading after the delay and starts a screen fade. GoPlay is named here as a string, so
    /// renaming it means changing this argument too.
    /// </summary>
    private IEnumerator DelayTime(float time)
    {
        yield return new WaitForSeconds(time);
        ViewManager.Instance().ShowLoading(false);

        ViewManager.Instance().FadeScreen(true, gameObject, "GoPlay");
    }

    /// <summary>
    /// Clears sounds and messages, hides this view, then registers and activates a fresh Play view
    /// and refreshes its Table child. The network is forced inactive again only after the switch is
    /// done.
    /// </summary>
    private void GoPlay()
    {
        SoundManager.Instance.AllClear();

        ViewManager.Instance().HideMessage();

        gameObject.SetActive(false);

        ViewManager.Instance().RegisterView("Play", new PlayDocument());

        ViewManager.Instance().ActivieView("Play");

        ViewManager.Instance().GetChidVView("Table").OnUpdate();

        NetConnector.instance.ForceNetworkActive(false);
    }

    protected override void CloseView()
    {
    }

    public void OnClickMessageBox(bool bConfirm, MessageBoxType type)
    {
        if (type == MessageBoxType.OK)
        {
            if(bConfirm)
            {

            }
        }
        else if (type == MessageBoxType.OK_CANCEL)
        {
        }
    }

    public void OnClickChangeTip()
    {
        // Shows a randomly chosen tip from the index range given to RandomRange.
        ShowTip(true, NGUITools.RandomRange(0, mTipsMessage.Length - 1));
    }

    public void OnClose()
    {
        // The confirm callback is set after the popup is shown and sends the leave request.
        ViewManager.Instance().ShowMessagePopup(MessageTitleType.NOTICE, MessageButtonType.OK_CANCEL, StringTable.EXIT_MESSAGE_GAMEROOM);

        ViewManager.Instance().SetMethod(OnConfirmMessage, null);
    }

    private void OnConfirmMessage()
    {
        // Stops connection watching before sending the leave message.
        NetConnector.instance.StopWatchNetWork();

        MSG_C2S_LEAVE_ROOM msg = new MSG_C2S_LEAVE_ROOM();
        NetConnector.instance.SendData(msg);
    }

    /// <summary>
    /// Shared exit path for network failures: hides loading and the message, clears all peers,
    /// resets the GameRoom document, notifies the parent with 4 and shows the LobbyRoom child of
    /// Lobby.
    /// </summary>
    private void OnConfirmMessage_NetError()
    {
        ViewManager.Instance().ShowLoading(false);

        ViewManager.Instance().HideMessage();

        GameDataHandler.instance.mPlayerInfo.RemoveAllPeerInfo();

        Close();
        ViewManager.Instance().GetParentView().OnUpdate(4, null);
        ViewManager.Instance().ShowChildView("Lobby", "LobbyRoom");
    }

    /// <summary>
    /// Toggles the same five children on or off.
    /// </summary>
    private void ShowRoom(bool isActive)
    {
        if (isActive)
        {
            transform.FindChild("Background").gameObject.SetActive(isActive);
            transform.FindChild("RoomLevelInfo").gameObject.SetActive(isActive);
            transform.FindChild("TitleMessage").gameObject.SetActive(isActive);
            transform.FindChild("TitleLevel").gameObject.SetActive(isActive);
            transform.FindChild("UserTable").gameObject.SetActive(isActive);
        }
        else
        {
            transform.FindChild("Background").gameObject.SetActive(isActive);
            transform.FindChild("RoomLevelInfo").gameObject.SetActive(isActive);
            transform.FindChild("TitleMessage").gameObject.SetActive(isActive);
            transform.FindChild("TitleLevel").gameObject.SetActive(isActive);
            transform.FindChild("UserTable").gameObject.SetActive(isActive);
        }
    }

    private void Initialize()
    {
        GameDataHandler.instance.mInGameInfo.mFakeTextureDatas.Clear();

        // The level switch below only handles levels 0, 1 and 2. For any other level the sprite
        // and label keep their previous values.
        ViewManager.Instance().GetParentView().OnUpdate(5, null); //씬 로딩

        UISprite levelSprite = transform.FindChild("RoomLevelInfo").GetComponent<UISprite>();
        UILabel levelText = transform.FindChild("TitleLevel").GetComponent<UILabel>();

        //레벨별 UI처리
        switch (GameDataHandler.instance.mInGameInfo.mRoomLevel)
        {
            case 0:
                levelText.text = "EASY";
                levelSprite.spriteName = "01[common]_15_room_mode_1easy";
                levelSprite.MakePixelPerfect();
                levelSprite.transform.localPosition = new Vector3(-172, 279);
                break;
            case 1:
                levelText.text = "HARD";
                levelSprite.spriteName = "01[common]_15_room_mode_3hard";
                levelSprite.MakePixelPerfect();
                levelSprite.transform.localPosition = new Vector3(-172, 279);
                break;
            case 2:
                levelText.text = "VIP";
                levelSprite.spriteName = "01[common]_15_room_mode_vip";
                levelSprite.MakePixelPerfect();
                levelSprite.transform.localPosition = new Vector3(-167, 267);
                break;
        }

        GameRoomDocument gameRoomDocument = ViewManager.Instance().GetDocument<GameRoomDocument>("GameRoom");

        
        // A master client uses its own net id. Otherwise the id comes from the document.
        if (gameRoomDocument.mIsSelfMaster)
        {
            mCurrentMasterId = NetConnector.instance.m_uiNetID;
        }
        else
        {
            mCurrentMasterId = gameRoomDocument.mMasterId;
        }

        switch (gameRoomDocument.mRoomType)
        {
            case GameRoomDocument.RoomType.NORMAL:

                // For NORMAL rooms every slot starts locked and is placed from the level's row.
                // mRoomLevel must be 0, 1 or 2 here because it indexes that table. Level 2 shows
                // slots 0 to 3 and the other levels show all 8.
                for (int i = 0; i < mUserInfoList.Count; i++)
                {
                    mUserInfoList[i].Rock();

                    mUserInfoList[i].transform.localPosition =
                        mUserSlotPositions[GameDataHandler.instance.mInGameInfo.mRoomLevel, i];

                    mUserInfoList[i].gameObject.SetActive(
                        (i < ((GameDataHandler.instance.mInGameInfo.mRoomLevel == 2) ? VIP_SLOP_COUNT : MAX_SLOT_COUNT))
                        );
                }
                break;
            case GameRoomDocument.RoomType.CREATE:

                break;
        }

        SetMessage(StringTable.GAMEROOM_JOINED_WORDS);
        ShowTip(true, NGUITools.RandomRange(0, mTipsMessage.Length - 1));

        // Seeds the estimate. Example: room size 4, 2 peers and mWaitTime 20000 give need 2.
        // mRefTime is then 20000 × 0.001 / 2 = 10 seconds per missing player.
        mStartTime = RealTimer.Instance.RealTime;
        mStartPlayerCount = GameDataHandler.instance.mPlayerInfo.GetPeerCount();
        mCurrentPlayerCount = mStartPlayerCount;

        int needPlayerCount = GameDataHandler.instance.mPlayerInfo.mPlayerCount - GameDataHandler.instance.mPlayerInfo.GetPeerCount();
        // mWaitTime is scaled by 0.001 into the seconds that WaitForSeconds expects.
        mRefTime = (needPlayerCount > 0) ? (float)gameRoomDocument.mWaitTime * 0.001f / needPlayerCount : 0;

        StartCoroutine(ShowMessage(true));

        // This waiting message replaces the joined message set above in the same frame.
        SetMessage(
                    string.Format(StringTable.GAMEROOM_WAITING_WORDS, mCurrentPlayerCount));

        StartCoroutine("CheckMessage");

        NetConnector.instance.StartCheckConnection();
    }

    /// <summary>
    /// Fills slots below mUserCount with peer data. Slots from there up to the room size are shown
    /// locked, and slots past the room size are left as they were. Example: room size 6 with 3
    /// peers fills slots 0 to 2 and locks slots 3 to 5.
    /// </summary>
    private void RefreshUserList(bool isPlayAnimation)
    {
        Debug.Log("RefreshUserList: " + isPlayAnimation);
        int maxCount = 0;
        for (int i = 0; i < mUserInfoList.Count; i++)
        {
            if (!mUserInfoList[i].mName.text.Equals(string.Empty))
            {
                maxCount = i;
            }

            if (i < mUserCount)
            {
                if (isPlayAnimation)
                {
                    // Each slot starts 0.1 seconds after the previous one, so the sound, the data
                    // and the 0.3-second flip from 270 degrees on X all play in order.
                    float delayTime = i * 0.1f;

                    SoundManager.Instance.DelayPlayFX(SoundData.FX_LOBBY_JOINROOM, delayTime);

                    CPeerInfo currentPeerInfo = GameDataHandler.instance.mPlayerInfo.GetPeerInfo(i);

                    mUserInfoList[i].DelaySetData(delayTime ,currentPeerInfo);

                    TweenRotation tween = TweenRotation.Begin(mUserInfoList[i].gameObject, 0.3f, new Quaternion(0, 0, 0, 0));

                    tween.delay = delayTime;
                    tween.from = new Vector3(270, 0, 0);
                }
                else
                {
                    mUserInfoList[i].gameObject.SetActive(true);
                    CPeerInfo currentPeerInfo = GameDataHandler.instance.mPlayerInfo.GetPeerInfo(i);
                    mUserInfoList[i].SetData(currentPeerInfo);

                    // The master marker appears only on this path. The animated path passes the
                    // data through DelaySetData instead.
                    if (mCurrentMasterId == currentPeerInfo.m_uiNetID)
                    {
                        mUserInfoList[i].mRowState.gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                int playerCount = GameDataHandler.instance.mPlayerInfo.mPlayerCount;

                if (i < playerCount)
                {
                    mUserInfoList[i].gameObject.SetActive(true);

                    mUserInfoList[i].Rock();
                }
            }
        }
    }

    public void OnViewEvent(ViewEventHandler.EventType type, object[] param)
    {
        // Events are ignored while the view is hidden, so an inactive waiting room never opens an
        // error popup.
        if (this.gameObject.activeSelf == false)
            return;

        switch (type)
        {
            // 네트워크에러, 장시간 플레이인 경우.
            case ViewEventHandler.EventType.NETWORK_ERROR:
                {
                    // Any network error shows the common message, and OK leaves to the lobby
                    // through OnConfirmMessage_NetError.
                    ViewManager.Instance().ShowMessagePopup(MessageTitleType.NETWORK_ERROR, MessageButtonType.OK, StringTable.NETWORK_ERROR_COMMON_MESSAGE);
                    ViewManager.Instance().SetMethod(OnConfirmMessage_NetError, null);
                }
                break;
        }
    }
}
