/*
 * Drives a tutorial play screen that starts hidden and resets its ticket row each time it is
 * enabled. OnUpdate reads the current PlayDocument and, when a user mark changed, turns the
 * marker's net id into a card slot under Table and shows the point on that card's MarkDisplay. The
 * overload that takes a flag shows the attack buttons. The result popup runs as a chain:
 * ShowResultPopup starts a coin count-up, a click switches to a coin animation sequence, and the
 * popup hides once that sequence ends. mResultPopupSequenceIndex is the state these coroutines
 * share to keep that order.
 */
using UnityEngine;
using System.Collections;

public class TutoPlayView : ViewBase
{
	/// <summary>
	/// Child names of the left and right tickets under TicketContainerRow, used by both Initialize
	/// and DisplayTicket.
	/// </summary>
	private const string TICKET_LEFT = "TicketL0";
	private const string TICKET_RIGHT = "TicketR0";

    /// <summary>
    /// PlayWinSequence1 sets this to 1, and PlayWinSequence2 sets it to 2 and then to 0 when it
    /// ends. DelayClickResultPopup reads it to decide whether to switch sequences and when the
    /// popup may hide. Nothing moves it from 1 to 0, so after the count-up a click is needed to go
    /// on.
    /// </summary>
    private int mResultPopupSequenceIndex = 0;

    /// <summary>
    /// Child names under Table, indexed by the adjusted peer index in OnUpdate. With seven entries,
    /// that index must stay within 0 to 6.
    /// </summary>
    private string[] mUserCardNames = { "First", "Second", "Third", "Fourth", "Fifth", "Sixth", "Seventh" };
    private string[] mStampAbilityNames = { 
            "[inplay]05_02-stamp_info(1-wood)-re", 
            "[inplay]05_02-stamp_info(2-blackwood)-re",
            "[inplay]05_02-stamp_info(3-ivory)-re", 
            "[inplay]05_02-stamp_info(4-stone)-re", 
            "[inplay]05_02-stamp_info(5-waxseal)-re"
    };
    
	protected override ViewBase.VisibleFlag GetInitialVisible()
	{
		return ViewBase.VisibleFlag.INVISIBLE;
	}

	public override void OnUpdate()
	{
		// The as cast gives null for any other document type, and the next line would then throw,
		// so this view expects a PlayDocument to be current. Only flag 0, a changed user mark, is
		// handled below.
		PlayDocument doc = ViewManager.Instance().GetDocument() as PlayDocument;
		int flag = doc.GetChangedDataFlag();

		switch(flag)
		{
		case 0:
			{
				uint index = doc.GetUserMarkNetId();

				int temp = GameDataHandler.instance.GetPeerInfoIndex(index);

				//0번째는 항상 내 유저. 서버에서 이걸 방장으로 간주하는 문제가 있음
				if( temp > 0 )
					temp--;
				
				int num = doc.GetUserMarkCardOrder();
				int pos = doc.GetUserMarkPos();
				// The board is five cells wide, so pos 13 gives row 2, col 3.
				int row = pos / 5;
				int col = pos % 5;
				
				// A result of -1 draws nothing. Because 1 is also reduced to 0 above, peer indices
				// 0 and 1 both land on the First card.
				if(temp != -1)
				{
					GameObject MarkObject = transform.FindChild("Table").FindChild(mUserCardNames[temp]).gameObject;
					MarkDisplay Mark = MarkObject.GetComponent(typeof(MarkDisplay)) as MarkDisplay;
					
					if(Mark != null)
					{
						Mark.ShowPoint(num, row, col);
					}
				}
			}
			break;
		}
	}

	public override void OnUpdate(int flag, object[] param)
	{
		switch(flag)
		{
        // Flag 2 turns on the table's attack buttons; other flags are ignored.
        case 2:
            {
                Table table = transform.FindChild("Table").GetComponent(typeof(Table)) as Table;
                table.SetVisibleAttackBtns( true );
            }
            break;
		}
	}

	protected override void CloseView()
	{
	}

	/// <summary>
	/// Puts the ticket row into its starting state: left cover off, right cover on with the right
	/// ticket hidden, the left ticket and its O_0_back and G_1_back children active, and Power
	/// shown. OnEnable calls this, so every re-enable restores that state.
	/// </summary>
	public void Initialize()
	{
		GameObject TicketContainerRow = transform.FindChild("TicketContainerRow").gameObject;

        //init
        TicketContainerRow.transform.FindChild("LeftCover").gameObject.SetActive(false);
        Ticket leftTicket = TicketContainerRow.transform.FindChild(TICKET_LEFT).GetComponent(typeof(Ticket)) as Ticket;
        TicketContainerRow.transform.FindChild("RightCover").gameObject.SetActive(true);
        GameObject rightTicket = TicketContainerRow.transform.FindChild(TICKET_RIGHT).gameObject;
        rightTicket.SetActive(false);

        transform.Find("TicketContainerRow/TicketL0").gameObject.SetActive(true);
        transform.FindChild("TicketContainerRow/TicketL0/O_0_back").gameObject.SetActive(true);
        transform.FindChild("TicketContainerRow/TicketL0/G_1_back").gameObject.SetActive(true);

        transform.Find("Power").gameObject.SetActive(true);
	}

    void OnEnable()
    {
        Initialize();
    }

	void Start () 
	{
        
	}
	
	void Update () 
	{
	}

    /// <summary>
    /// Writes a fixed 300 to the coin label, the same amount the result popup counts up to.
    /// </summary>
    private void DrawUserInfo()
    {
        GameObject User = transform.FindChild("UserInfo").gameObject;
        UILabel CoinLabel = User.transform.FindChild("Coin").GetComponent<UILabel>();
        UILabel TicketLabel = User.transform.FindChild("Ticket").GetComponent<UILabel>();

        CoinLabel.text = 300.ToString();
    }

    private void DisplayTicket()
    {
        int result = 1;   //win 0, lose 1, draw 2;

        GameObject TicketContainerRow = transform.FindChild("TicketContainerRow").gameObject;

        TicketContainerRow.transform.FindChild("LeftCover").gameObject.SetActive(false);
        Ticket leftTicket = TicketContainerRow.transform.FindChild(TICKET_LEFT).GetComponent(typeof(Ticket)) as Ticket;

        // result is fixed at 1, so this lose branch runs and the right ticket stays covered and
        // hidden. Any other value would uncover and show it.
        if (result == 1)
        {
            TicketContainerRow.transform.FindChild("RightCover").gameObject.SetActive(true);
            GameObject rightTicket = TicketContainerRow.transform.FindChild(TICKET_RIGHT).gameObject;
            rightTicket.SetActive(false);
        }
        else
        {
            TicketContainerRow.transform.FindChild("RightCover").gameObject.SetActive(false);
            GameObject rightTicket = TicketContainerRow.transform.FindChild(TICKET_RIGHT).gameObject;
            rightTicket.SetActive(true);

            Ticket temp = rightTicket.GetComponent(typeof(Ticket)) as Ticket;
        }
    }

    /// <summary>
    /// Shows the win popup with its reward background, places the coin label and sets it to 300,
    /// then plays the show animation, starts the count-up and swaps the music for the success
    /// sound.
    /// </summary>
    private void ShowResultPopup()
    {
        GameObject goParent = transform.FindChild("Popup").gameObject;
        UILabel Coin = goParent.transform.FindChild("CoinText").GetComponent<UILabel>();
        
        goParent.SetActive(true);
        goParent.transform.FindChild("BackGround").GetComponent<UISprite>().spriteName = "[inplay]14_result_4_reward-card_2-bingsuccess_1-back";
        goParent.transform.FindChild("BackGround").GetComponent<UISprite>().MakePixelPerfect();
        Coin.transform.localPosition = new Vector3(40f, 50f, 0f);
        Coin.text = 300.ToString();
        
        goParent.GetComponent<Animation>().Play("BingoResultPopup_Show");
        
        // Started by name so that DelayClickResultPopup can stop it with StopCoroutine(string),
        // which only stops coroutines started through the string overload.
        StartCoroutine("PlayWinSequence1");

        SoundManager.Instance.StopBGM();
        SoundManager.Instance.PlayFX(SoundData.FX_BINGO_SUCCESS);
    }

    /// <summary>
    /// Each click starts its own DelayClickResultPopup. A click made while PlayWinSequence2 runs
    /// waits for it and then plays the hide animation.
    /// </summary>
    void OnClickResultPopup()
    {
        StartCoroutine("DelayClickResultPopup");
    }

    IEnumerator DelayClickResultPopup()
    {
        // At 1 the count-up is running, or has ended without a click, so it is stopped and the
        // coin sequence started. PlayWinSequence2 sets the index to 2 before its first yield, so
        // the loop below waits for it.
        if (mResultPopupSequenceIndex == 1)
        {
            StopCoroutine("PlayWinSequence1");
            StartCoroutine("PlayWinSequence2");
        }

        // Polls every 0.1 s until the index is 0. If it is already 0 when clicked, the popup hides
        // at once.
        while (true)
        {
            if (mResultPopupSequenceIndex == 0)
            {
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }

        GameObject goPopup = transform.FindChild("Popup").gameObject;
        goPopup.GetComponent<Animation>().Play("BingoResultPopup_Hide");
    }
    
    IEnumerator PlayWinSequence1()
    {
        mResultPopupSequenceIndex = 1;
        // 30 frames at 30 per second makes the count-up time below 1 second.
        float success_coin_animation_framerate = 30f;
        float success_coin_animation_count = 30f;
        PlayDocument doc = ViewManager.Instance().GetDocument() as PlayDocument;
        
        yield return new WaitForSeconds(0.8f);

        GameObject goPopup = transform.FindChild("Popup").gameObject;
        UILabel Coin = goPopup.transform.FindChild("CoinText").GetComponent<UILabel>();
        UISpriteAnimation mSuccessCoinAnimationSprite = goPopup.transform.FindChild("SuccessCoinAnimation").GetComponent<UISpriteAnimation>();

        mSuccessCoinAnimationSprite.gameObject.SetActive(true);
        mSuccessCoinAnimationSprite.namePrefix = "[inplay]coin-animation_";
        mSuccessCoinAnimationSprite.Reset();

        SoundManager.Instance.PlayFX(SoundData.FX_BINGO_COIN_COUNT);
        
        long target = 300;
        float time = success_coin_animation_framerate / success_coin_animation_count;
        var startTime = Time.time;
        var remainTime = 0f;
        
        // The label shows target times the elapsed fraction, so 0.5 s in shows 150. The last pass
        // can run past time and show a little over 300, which the assignment after the loop
        // replaces with exactly 300.
        while (remainTime < time)
        {
            remainTime = Time.time - startTime;
            Coin.text = ((int)(target * (remainTime / time))).ToString();
            yield return new WaitForEndOfFrame();
        }

        SoundManager.Instance.StopFX(SoundData.FX_BINGO_COIN_COUNT);
        Coin.text = target.ToString();
    }

    IEnumerator PlayWinSequence2()
    {
        // Set before any yield so that a waiting DelayClickResultPopup sees 2 at once.
        mResultPopupSequenceIndex = 2;
        float coin_animation_framerate = 30f;
        int coin_animation_count = 15;

        GameObject goPopup = transform.FindChild("Popup").gameObject;
        UILabel Coin = goPopup.transform.FindChild("CoinText").GetComponent<UILabel>();
        UISpriteAnimation mCoinAnimationSprite1 = goPopup.transform.FindChild("CoinAnimation1").GetComponent<UISpriteAnimation>();
        UISpriteAnimation mCoinAnimationSprite2 = goPopup.transform.FindChild("CoinAnimation2").GetComponent<UISpriteAnimation>();
        UISpriteAnimation mSuccessCoinAnimationSprite = goPopup.transform.FindChild("SuccessCoinAnimation").GetComponent<UISpriteAnimation>();
        // Hides the count-up and both coin sprites, stops the count sound in case the count-up was
        // cut short, and sets the final 300.
        mCoinAnimationSprite1.gameObject.SetActive(false);
        mCoinAnimationSprite2.gameObject.SetActive(false);
        mSuccessCoinAnimationSprite.gameObject.SetActive(false);

        PlayDocument doc = ViewManager.Instance().GetDocument() as PlayDocument;
        SoundManager.Instance.StopFX(SoundData.FX_BINGO_COIN_COUNT);

        Coin.text = 300.ToString();

        mSuccessCoinAnimationSprite.namePrefix = "coin_reverse_";
        mSuccessCoinAnimationSprite.Reset();
        mCoinAnimationSprite1.gameObject.SetActive(true);
        mCoinAnimationSprite1.Reset();

        SoundManager.Instance.PlayFX(SoundData.FX_BINGO_SUCCESS_COIN_0);

        // 15 frames at 30 per second waits 0.5 s while the first coin animation plays, then
        // switches to the second.
        yield return new WaitForSeconds((float)coin_animation_count / coin_animation_framerate);

        mSuccessCoinAnimationSprite.gameObject.SetActive(false);
        mCoinAnimationSprite1.gameObject.SetActive(false);
        mCoinAnimationSprite2.gameObject.SetActive(true);
        mCoinAnimationSprite2.Reset();
        SoundManager.Instance.PlayFX(SoundData.FX_BINGO_SUCCESS_COIN_1);

        DrawUserInfo();

        // Lets DelayClickResultPopup go on and hide the popup.
        mResultPopupSequenceIndex = 0;
    }
}
