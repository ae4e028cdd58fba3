using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Root view of a match: the player's tickets, the attack item buttons, the opponents' table and
/// the result popup. GameRoomView.GoPlay registers it with one PlayDocument and opens it for every
/// game, so everything is set up again in OnEnable.
/// </summary>
public class PlayView : ViewBase
{
	// The first ten values match PlayDocument.UpdateFlag.
	public enum UPDATE_METD
	{
		MARK_DISPLAY,
		GAME_START,
		READY_ATTACK,
		FORCE_CLOSE_ATTACK,
		RELOCATION,
		OK_LEAVE_ROOM,
		SAY_NUMBER,
		VISIBLE_ATTACK,
		LOCK_ATTACK,
		UNLOCK_ATTACK,
		REFRESH_ATTACK_INFO_OFF,
	}

	private const string TICKET_LEFT = "TicketL0";
	private const string TICKET_RIGHT = "TicketR0";

	// Wait between the bingo animation and the result popup, as in the tutorial (TutoPlay).
	private const float RESULT_DELAY = 0.5f;

	private int mResultPopupSequenceIndex = 0;
	private int mBallCount = 0;
	private bool mIsLeaving = false;
	private bool mIsResultSaved = false;
	private string mResultBackSprite;
	private FireWork mFireWork = null;

	private string[] mTicketNames = { TICKET_LEFT, TICKET_RIGHT };
	private string[] mUserCardNames = { "First", "Second", "Third", "Fourth", "Fifth", "Sixth", "Seventh" };

	// Indexed by attack type (AtkItem). Each names Attack/Btn_X, Attack/XCountText and OnClickX.
	private string[] mAttackNames = { "Tornado", "Ice", "Spray" };

	void Awake()
	{
		for(int i = 0; i < mAttackNames.Length; i++)
		{
			UIButton button = transform.FindChild("Attack/Btn_" + mAttackNames[i]).GetComponent<UIButton>();
			button.onClick.Add(new EventDelegate(this, "OnClick" + mAttackNames[i]));
		}

		UIButtonMessage message = transform.FindChild("Btn_Exit").GetComponent<UIButtonMessage>();
		message.target = gameObject;
		message.functionName = "OnClickExit";

		message = transform.FindChild("Popup").GetComponent<UIButtonMessage>();
		message.target = gameObject;
		message.functionName = "OnClickResultPopup";

		// Kept so that a lost game shows the popup's own background again after a won one.
		mResultBackSprite = transform.FindChild("Popup/BackGround").GetComponent<UISprite>().spriteName;
	}

	protected override ViewBase.VisibleFlag GetInitialVisible()
	{
		return ViewBase.VisibleFlag.INVISIBLE;
	}

	// Runs for views opened through ViewManager, which sets mIsEnable before activating them.
	void OnEnable()
	{
		if(mIsEnable)
			Initialize();
	}

	public void Initialize()
	{
		PlayDocument doc = GetPlayDocument();
		GameData.InGameInfo info = GameDataHandler.instance.mInGameInfo;

		// Each ticket builds its card in OnEnable (TicketL0 also adds its reserved numbers to the
		// drawn balls), so both are closed before the document is cleared and enabled after it.
		CloseTicket(TICKET_LEFT);
		CloseTicket(TICKET_RIGHT);

		// RegisterView keeps the first game's document, so the last game's data is dropped here.
		// The peers are kept: the table is filled from them right after this.
		doc.ResetGameData();
		doc.mGeneratedBallList.Clear();
		doc.Initialize();

		mBallCount = 0;
		mIsLeaving = false;
		mIsResultSaved = false;
		mResultPopupSequenceIndex = 0;

		info.mPlaySpeedLevel = 0;
		// The same defence count that the quick join sent to the server.
		info.mDefenceCount = (int)info.GetCurrentStampAbilityValue(Constants.GameDefines.StampAbility.DEFENCE);

		transform.FindChild("Popup").gameObject.SetActive(false);
		transform.FindChild("Defence").gameObject.SetActive(false);
		transform.FindChild("Power").gameObject.SetActive(true);

		Transform row = transform.FindChild("TicketContainerRow");
		row.FindChild("InTicketSequenceAnimation").gameObject.SetActive(false);
		row.FindChild("LeftCover").gameObject.SetActive(false);
		row.FindChild("RightCover").gameObject.SetActive(info.mSelectedTicket != 2);

		// TicketR0 copies its reserved numbers from TicketL0's document, so L0 is enabled first.
		row.FindChild(TICKET_LEFT).gameObject.SetActive(true);
		row.FindChild(TICKET_RIGHT).gameObject.SetActive(info.mSelectedTicket == 2);

		DrawAttackButtons(-1);
		DrawUserInfo();
		DrawHoldItemText();

		ViewManager.Instance().FadeScreen(false);
		SoundManager.Instance.PlayBGM(SoundData.BGM_GAME_FIRST);

		// The stake: tickets per card times the room level's cost.
		int useTicket = info.mSelectedTicket * Constants.GameDefines.PLAY_LEVEL_TICKET_COST_LIST[info.mRoomLevel];
		UserData.Instance.SendGameStart(useTicket, DrawUserInfo);
	}

	protected override void CloseView()
	{
		StopAllCoroutines();

		CloseTicket(TICKET_LEFT);
		CloseTicket(TICKET_RIGHT);

		transform.FindChild("Popup").gameObject.SetActive(false);

		if(mFireWork != null)
		{
			mFireWork.StopFireWorks();
			mFireWork.gameObject.SetActive(false);
			mFireWork = null;
		}
	}

	// Clears a ticket's card, also when DisplayBingo has hidden it; a ticket that never built a
	// card (no document yet) has nothing to clear.
	private void CloseTicket(string name)
	{
		Ticket ticket = GetTicket(name);
		if(ViewManager.Instance().GetChildDocument(name) != null)
			ticket.OnClose();
		ticket.gameObject.SetActive(false);
	}

	private PlayDocument GetPlayDocument()
	{
		return ViewManager.Instance().GetDocument<PlayDocument>("Play");
	}

	private List<Ticket> GetActiveTickets()
	{
		List<Ticket> tickets = new List<Ticket>();
		foreach(string name in mTicketNames)
		{
			Ticket ticket = GetTicket(name);
			if(ticket.gameObject.activeSelf)
				tickets.Add(ticket);
		}
		return tickets;
	}

	private Ticket GetTicket(string name)
	{
		return transform.FindChild("TicketContainerRow/" + name).GetComponent(typeof(Ticket)) as Ticket;
	}

	private Table GetTable()
	{
		return transform.FindChild("Table").GetComponent(typeof(Table)) as Table;
	}

	// Peer 0 is this player, who has no card on the table, so peer i sits on card i - 1.
	private MarkDisplay GetMarkDisplay(uint netId)
	{
		int index = GameDataHandler.instance.GetPeerInfoIndex(netId);
		if(index <= 0)
			return null;

		return transform.FindChild("Table").FindChild(mUserCardNames[index - 1]).GetComponent(typeof(MarkDisplay)) as MarkDisplay;
	}

	// An opponent's mark, stored in the document by NetConnector.
	public override void OnUpdate()
	{
		PlayDocument doc = GetPlayDocument();

		if(doc.GetChangedDataFlag() == (int)UPDATE_METD.MARK_DISPLAY)
		{
			MarkDisplay mark = GetMarkDisplay(doc.GetUserMarkNetId());
			if(mark != null)
			{
				// The position is a flat index on the 5x5 card, e.g. 13 is row 2, col 3.
				int pos = doc.GetUserMarkPos();
				mark.ShowPoint(doc.GetUserMarkCardOrder(), pos / 5, pos % 5);
			}
		}
	}

	public override void OnUpdate(int flag, object[] param)
	{
		Table table = GetTable();

		switch(flag)
		{
		case (int)UPDATE_METD.READY_ATTACK:
			table.SetVisibleAttackBtns(true);
			break;
		case (int)UPDATE_METD.FORCE_CLOSE_ATTACK:
			table.InVisibleAttackReadyState();
			DrawAttackButtons(-1);
			break;
		case (int)UPDATE_METD.RELOCATION:
			// param: net id, then the 25 left and 25 right marks of that player's reshuffled cards.
			DrawUserMarks((uint)param[0], (ushort[])param[1], (ushort[])param[2]);
			break;
		case (int)UPDATE_METD.OK_LEAVE_ROOM:
			// The attack items left are saved before the lobby shows them; a finished game's result
			// has saved them already.
			if(mIsResultSaved)
				BackToLobby();
			else
				UserData.Instance.SendItem(GetPlayDocument().mDocumentItemDatas, delegate { UserData.Instance.ClearPlayData(); BackToLobby(); });
			break;
		case (int)UPDATE_METD.SAY_NUMBER:
			// BallMachine reads the level for the next ball's interval.
			if(++mBallCount >= Constants.GameDefines.BALL_MACHINE_SPEED_UP_POINT)
				GameDataHandler.instance.mInGameInfo.mPlaySpeedLevel = 1;
			break;
		case (int)UPDATE_METD.VISIBLE_ATTACK:
			// The table has sent the attack to the chosen player.
			DrawAttackButtons(-1);
			break;
		case (int)UPDATE_METD.REFRESH_ATTACK_INFO_OFF:
			// An attack animation on a card has ended; that card's target button comes back while
			// a target is being chosen.
			if(table.mReadyState == Table.AttackReadyState.ON)
				table.SetVisibleAttackBtns(true);
			break;
		}
	}

	private void BackToLobby()
	{
		// Clears the balls, the peers and the counters; the room is over.
		GetPlayDocument().OnClearData();

		// Opening Lobby closes this view (CloseView closes the cards).
		ViewManager.Instance().ActivieView("Lobby");
		ViewManager.Instance().ShowChildView("Lobby", "LobbyRoom");
		SoundManager.Instance.PlayBGM(SoundData.BGM_LOBBY);
	}

	private void DrawUserMarks(uint netId, ushort[] left, ushort[] right)
	{
		MarkDisplay mark = GetMarkDisplay(netId);
		if(mark == null)
			return;

		mark.CloseAll();
		for(int pos = 0; pos < 25; pos++)
		{
			// The free centre is never shown, as with single marks.
			if(pos == 12)
				continue;

			if(left[pos] == 1)
				mark.ShowPoint(0, pos / 5, pos % 5);
			if(right[pos] == 1)
				mark.ShowPoint(1, pos / 5, pos % 5);
		}
	}

	public void AutoMarking(string number)
	{
		foreach(Ticket ticket in GetActiveTickets())
			ticket.AutoMarking(number);
	}

	/// <summary>
	/// The power item lands on one or two free cells of every card in play. A card whose cells are
	/// all marked or holding items gets none (Ticket.DisplayItem needs a free cell).
	/// </summary>
	public void SpreadItem(int type)
	{
		foreach(Ticket ticket in GetActiveTickets())
		{
			TicketDocument ticketDoc = ViewManager.Instance().GetChildDocument(ticket.gameObject.name) as TicketDocument;
			int count = ticket.GetItemRandomCount();
			for(int i = 0; i < count && ticketDoc.mUnMatchedOwnCellNumber.Count > 0; i++)
				ticket.DisplayItem(type);
		}
	}

	public void DrawHoldItemText()
	{
		PlayDocument doc = GetPlayDocument();

		for(int i = 0; i < mAttackNames.Length; i++)
			transform.FindChild("Attack/" + mAttackNames[i] + "CountText").GetComponent<UILabel>().text = doc.mDocumentItemDatas2[i].ToString();

		// Until this game's own save, the coins and items won or spent are kept in the prefs, so that
		// the next login's PlayUpdateData settles a game cut off by closing the app.
		if(!mIsResultSaved)
			UserData.Instance.SavePlayData(doc.mDocumentCoin + doc.GetResultCoin(), doc.mDocumentItemDatas);
	}

	public void DrawUserInfo()
	{
		PlayDocument doc = GetPlayDocument();
		long coin = UserData.Instance.mCoin;
		int ticket = UserData.Instance.mTicket;

		// Until SendGameResult has stored them, this game's winnings are only in the document.
		if(!mIsResultSaved)
		{
			coin += doc.mDocumentCoin + doc.GetResultCoin();
			ticket += doc.mDocumentTicket;
		}

		Transform user = transform.FindChild("UserInfo");
		user.FindChild("Coin").GetComponent<UILabel>().text = Util.CommaFotmat(coin.ToString());
		user.FindChild("Ticket").GetComponent<UILabel>().text = Util.CommaFotmat(ticket.ToString());
	}

	// Shows the chosen attack item as selected and the others as normal; -1 selects none.
	private void DrawAttackButtons(int selected)
	{
		for(int i = 0; i < mAttackNames.Length; i++)
		{
			UISprite sprite = transform.FindChild("Attack/Btn_" + mAttackNames[i]).GetComponent<UISprite>();
			sprite.spriteName = string.Format("[inplay]06_0{0}-attackitem_[btn]{1}({2})", i + 1, mAttackNames[i].ToLower(), i == selected ? "2_select" : "1_nomal");
			sprite.MakePixelPerfect();
		}
	}

	public void OnClickTornado()
	{
		OnClickAttack((int)AtkItem.Tornado);
	}

	public void OnClickIce()
	{
		OnClickAttack((int)AtkItem.Ice);
	}

	public void OnClickSpray()
	{
		OnClickAttack((int)AtkItem.Spray);
	}

	// Picks the attack item and lets the player choose a target on the table; the table sends the
	// attack.
	private void OnClickAttack(int type)
	{
		PlayDocument doc = GetPlayDocument();

		if(doc.mIsBingoResult || doc.mDocumentItemDatas2[type] <= 0)
			return;

		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);

		doc.SetAttackType(type);
		DrawAttackButtons(type);
		OnUpdate((int)UPDATE_METD.READY_ATTACK, null);
	}

	// The server accepted this player's attack: the item is spent.
	public void OnDrawAttackHoldItemText()
	{
		PlayDocument doc = GetPlayDocument();

		doc.UseAttackItem(doc.GetAttackType());
		DrawHoldItemText();
	}

	// This player's defence stamp blocked an attack.
	public void OnDisplayMyDefence()
	{
		SoundManager.Instance.PlayFX(SoundData.FX_PLAY_ATTACK_SHIELD);

		GameObject go = transform.FindChild("Defence").gameObject;
		go.SetActive(true);

		UISpriteAnimation anim = go.GetComponent<UISpriteAnimation>();
		anim.Reset();
		anim.onFinished = delegate { go.SetActive(false); };
	}

	public void OnDisplayOtherUserDefence(uint netId)
	{
		GetTable().OnDisplayDefenceInfo(netId);
	}

	public void OnDisplayOtherUserAttackInfo(uint netId, ushort type, int sec)
	{
		GetTable().onDisplayAttackInfo(netId, type, sec);
	}

	/// <summary>
	/// This player was attacked. Ice and spray go to the cards; a tornado reshuffles them and the
	/// new marks go to the server, which relays them to the others as RESET_MARK_USER.
	/// </summary>
	public void OnDisplayMyAttackInfo(ushort type, int sec)
	{
		if(type == (ushort)AtkItem.Tornado)
		{
			Ticket left = GetTicket(TICKET_LEFT);
			Ticket right = GetTicket(TICKET_RIGHT);
			ushort[] rightMarks = null;

			left.OnRefreshData2();
			if(right.gameObject.activeSelf)
			{
				right.OnRefreshData2();
				rightMarks = right.GetRefreshMatchedCell();
			}

			NetConnector.instance.SendData(new MSG_C2S_RESET_MARK(left.GetRefreshMatchedCell(), rightMarks));
		}
		else
		{
			foreach(Ticket ticket in GetActiveTickets())
				ticket.SetAttack(type);
		}
	}

	/// <summary>
	/// A player called a valid bingo. The first message of the round starts the result.
	/// </summary>
	public void OnDisplayBingo(uint netId)
	{
		PlayDocument doc = GetPlayDocument();
		bool isFirst = !doc.mIsBingoResult;

		// Done once, so a second winner's message does not hide the first winner's animation.
		if(isFirst)
		{
			doc.mIsBingoResult = true;
			GetTable().InVisibleAttackReadyState();
			DrawAttackButtons(-1);
		}

		if(netId == NetConnector.instance.m_uiNetID)
		{
			doc.mIsMyBingo = true;

			// Set by Ticket.OnBingo on the card that called it.
			GetTicket(doc.mMyBingoCard).DisplayBingo();
			SoundManager.Instance.PlayLanguageSound(GameData.GameInfo.SELECTED_LANGUAGE, "bingo");

			mFireWork = transform.FindChild("FireWork").GetComponent<FireWork>();
			mFireWork.gameObject.SetActive(true);
			mFireWork.Initilize();
			mFireWork.PlayFireWorks();
		}
		else
		{
			int index = GameDataHandler.instance.GetPeerInfoIndex(netId);
			if(index > 0)
				GetTable().DisplayBingoAnimation(index - 1, true);
		}

		if(isFirst)
			StartCoroutine(ShowResult());
	}

	IEnumerator ShowResult()
	{
		yield return new WaitForSeconds(RESULT_DELAY);

		PlayDocument doc = GetPlayDocument();
		UserData user = UserData.Instance;

		doc.CaculatePlayItem();

		user.SendGameResult(user.mCoin + doc.mDocumentCoin + doc.GetResultCoin(),
		                    user.mTicket + doc.mDocumentTicket,
		                    user.mBingo + (doc.mIsMyBingo ? 1 : 0),
		                    doc.mDocumentItemDatas, doc.mStampMarkDatas,
		                    delegate { mIsResultSaved = true; UserData.Instance.ClearPlayData(); });

		ShowResultPopup();
	}

	private void ShowResultPopup()
	{
		PlayDocument doc = GetPlayDocument();
		GameObject goParent = transform.FindChild("Popup").gameObject;
		UISprite back = goParent.transform.FindChild("BackGround").GetComponent<UISprite>();

		goParent.SetActive(true);
		back.spriteName = doc.mIsMyBingo ? "[inplay]14_result_4_reward-card_2-bingsuccess_1-back" : mResultBackSprite;
		back.MakePixelPerfect();
		goParent.transform.FindChild("CoinText").GetComponent<UILabel>().text = "0";

		goParent.GetComponent<Animation>().Play("BingoResultPopup_Show");

		// Started by name so DelayClickResultPopup can stop it by the same string.
		StartCoroutine("PlayWinSequence1");

		SoundManager.Instance.StopBGM();
		SoundManager.Instance.PlayFX(doc.mIsMyBingo ? SoundData.FX_BINGO_SUCCESS : SoundData.FX_BINGO_FAIL);
	}

	public void OnClickResultPopup()
	{
		StartCoroutine("DelayClickResultPopup");
	}

	/// <summary>
	/// A click during the count-up skips to the second sequence; once it is done the popup hides
	/// and the room is left, whose reply (OK_LEAVE_ROOM) returns to the lobby.
	/// </summary>
	IEnumerator DelayClickResultPopup()
	{
		if (mResultPopupSequenceIndex == 1)
		{
			StopCoroutine("PlayWinSequence1");
			StartCoroutine("PlayWinSequence2");
		}

		while (mResultPopupSequenceIndex != 0)
		{
			yield return new WaitForSeconds(0.1f);
		}

		transform.FindChild("Popup").GetComponent<Animation>().Play("BingoResultPopup_Hide");

		LeaveRoom();
	}

	// Counts the coin text up to the result over one second.
	IEnumerator PlayWinSequence1()
	{
		mResultPopupSequenceIndex = 1;

		// Lets the show animation run before the count starts.
		yield return new WaitForSeconds(0.8f);

		Transform popup = transform.FindChild("Popup");
		UILabel Coin = popup.FindChild("CoinText").GetComponent<UILabel>();
		UISpriteAnimation successCoin = popup.FindChild("SuccessCoinAnimation").GetComponent<UISpriteAnimation>();

		successCoin.gameObject.SetActive(true);
		successCoin.namePrefix = "[inplay]coin-animation_";
		successCoin.Reset();

		SoundManager.Instance.PlayFX(SoundData.FX_BINGO_COIN_COUNT);

		long target = GetPlayDocument().GetResultCoin();
		float startTime = Time.time;

		while (Time.time - startTime < 1f)
		{
			Coin.text = ((long)(target * (Time.time - startTime))).ToString();
			yield return new WaitForEndOfFrame();
		}

		SoundManager.Instance.StopFX(SoundData.FX_BINGO_COIN_COUNT);
		Coin.text = target.ToString();
	}

	IEnumerator PlayWinSequence2()
	{
		// Set before any yield so a second click does not restart this sequence.
		mResultPopupSequenceIndex = 2;
		PlayDocument doc = GetPlayDocument();

		Transform popup = transform.FindChild("Popup");
		UISpriteAnimation coin1 = popup.FindChild("CoinAnimation1").GetComponent<UISpriteAnimation>();
		UISpriteAnimation coin2 = popup.FindChild("CoinAnimation2").GetComponent<UISpriteAnimation>();
		coin2.gameObject.SetActive(false);
		popup.FindChild("SuccessCoinAnimation").gameObject.SetActive(false);

		SoundManager.Instance.StopFX(SoundData.FX_BINGO_COIN_COUNT);

		popup.FindChild("CoinText").GetComponent<UILabel>().text = doc.GetResultCoin().ToString();

		coin1.gameObject.SetActive(true);
		coin1.Reset();
		SoundManager.Instance.PlayFX(doc.mIsMyBingo ? SoundData.FX_BINGO_SUCCESS_COIN_0 : SoundData.FX_BINGO_FAIL_COIN_0);

		// 15 frames at 30 fps, the length of the first coin animation.
		yield return new WaitForSeconds(15f / 30f);

		coin1.gameObject.SetActive(false);
		coin2.gameObject.SetActive(true);
		coin2.Reset();
		SoundManager.Instance.PlayFX(doc.mIsMyBingo ? SoundData.FX_BINGO_SUCCESS_COIN_1 : SoundData.FX_BINGO_FAIL_COIN_1);

		DrawUserInfo();

		// Releases the wait in DelayClickResultPopup.
		mResultPopupSequenceIndex = 0;
	}

	public void OnClickExit()
	{
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);

		ViewManager.Instance().ShowMessagePopup(MessageTitleType.NOTICE, MessageButtonType.OK_CANCEL, StringTable.EXIT_MESSAGE_GAME);
		ViewManager.Instance().SetMethod(LeaveRoom, null);
	}

	// Sent once; the reply comes back as OK_LEAVE_ROOM.
	private void LeaveRoom()
	{
		if(mIsLeaving)
			return;

		mIsLeaving = true;

		// Connection watching stops first, so the deliberate leave is not reported as a network
		// error.
		NetConnector.instance.StopWatchNetWork();
		NetConnector.instance.SendData(new MSG_C2S_LEAVE_ROOM());
	}
}
