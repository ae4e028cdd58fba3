/*
 * Runs the lobby store screen. Awake builds the static content of three tabs once: a grid of six
 * play-item rows, plus six coin packs and six ticket packs that are wired to buy handlers by
 * method name. OnEnable refreshes the item counts and opens the item tab each time the screen is
 * shown. Item rows are bought with in-game coins through a confirm popup, and the pressed button
 * is held in mSelectGo between popup callbacks. Coin and ticket packs go through a native
 * purchase, then a server receipt check, then a server balance update. Each popup answer comes
 * back through a ViewManager.SetMethod callback, so each step continues only when the user
 * responds.
 */
using UnityEngine;
using System.Collections.Generic;
using static Constants.GameDefines;

public class StoreView : ViewBase
{
	private const int STATE_ON = 0;
	private const int STATE_OFF = 1;
	/// <summary>
	/// Indexes into UserData.mAttackItemMaxCount, used by UpdatePlayItemList to read each item's
	/// base cap. Owned counts are read with UserDataType keys instead.
	/// </summary>
	private const int TORNADO = 0;
	private const int ICE = 1;
	private const int SPRAY = 2;
	private const int WOOD = 0;
	private const int BLACKWOOD = 1;
	private const int IVORY = 2;
	private const int STONE 	= 3;
	private const int WAX 		= 4;
	
	/// <summary>
	/// Sprite names for the item rows' Background sprite. A row has no other item identity, so
	/// UpdatePlayItemList and OnConfirmSelectedListItem work out which item a row sells by
	/// comparing its sprite name to these entries. Entry order follows TORNADO, ICE, SPRAY.
	/// </summary>
	private string[] ItemNames = 
	{
			"04[store]_05_itemlist_1tornado",
			"04[store]_05_itemlist_2ice",
			"04[store]_05_itemlist_3spray"
	};
	
	private GameObject mItemPrefab;
	private GameObject mItemGrid;
	private GameObject mStampPrefab;
	private GameObject mStampGrid;
	
	/// <summary>
	/// Panel background whose sprite SetTabPannelToggleState swaps for each tab.
	/// </summary>
	private UISprite mBackGround;
	
	/// <summary>
	/// The Buy button last pressed, taken from UICamera.selectedObject when the confirm popup
	/// opens. Its parent is the row that is read for the sprite, the buy count and the count label.
	/// It is cleared on cancel, on success and when coins run short. It is kept after a failed
	/// server buy so that a retry reuses the same row.
	/// </summary>
	private GameObject mSelectGo;
	
	/// <summary>
	/// Action to rerun when the user confirms the retry popup after a failed item purchase.
	/// OnConfirmMessage and OnCancelMessage both clear it, so it runs at most once per failure.
	/// </summary>
	private System.Action mReCallFunc;
	
	private UIEventTrigger mItemButton;
	private UIEventTrigger mStampButton;
	private UIEventTrigger mCoinButton;
	private UIEventTrigger mTicketButton;
	
	private void Awake()
	{
		// These child paths must match the prefab hierarchy exactly. FindChild returns null for a
		// missing path, and the GetComponent call that follows would then throw.
		mBackGround = transform.FindChild("BackGround").GetComponent<UISprite>();
		
		mItemGrid = transform.FindChild("Tab/Panel/Item/ItemScrollList/UIGrid").gameObject;
		mItemPrefab = Resources.Load("Prefabs/StoreItem") as GameObject;
		
		mItemButton = transform.FindChild("Tab/Buttons/Button_Item").GetComponent<UIEventTrigger>();
		mCoinButton = transform.FindChild("Tab/Buttons/Button_Coin").GetComponent<UIEventTrigger>();
		mTicketButton = transform.FindChild("Tab/Buttons/Button_Ticket").GetComponent<UIEventTrigger>();
		
		// Only these three tabs get handlers here. The stamp panel is reached only through
		// OnUpdate with STORE_ENTER_STAMP.
		mItemButton.onRelease.Add(new EventDelegate(OnSelectedItem));
		mCoinButton.onRelease.Add(new EventDelegate(OnSelectedCoin));
		mTicketButton.onRelease.Add(new EventDelegate(OnSelectedTicket));
		
		// Rows are instantiated only here. Later openings refresh their text through
		// UpdatePlayItemList, so a second call to SetItemList would add a duplicate set of rows.
		SetItemList();
		
		UIButtonMessage btn = null;
		UILabel label = null;
		
		// Each coin pack button sends a message naming OnBuyCoinN to this object. The price and
		// amount shown here are typed separately from the values that OnBuyCoinN passes to
		// BuyCoin, so the two must be changed together. For example, Buy0 shows the currency
		// prefix followed by 0.99, and CoinText0 shows 3000 run through Util.CommaFotmat with "
		// coin" appended.
		btn = transform.FindChild("Tab/Panel/Coin/Buy0").GetComponent<UIButtonMessage>();
		btn.target = gameObject;
		btn.functionName = "OnBuyCoin0";
		label = btn.gameObject.transform.FindChild("BuyText").GetComponent<UILabel>();
		label.text = string.Format("{0} {1}", StringTable.LOBBY_STORE_CURRENCY, Util.CommaFotmat((0.99f).ToString()));
		label = transform.FindChild("Tab/Panel/Coin/CoinText0").GetComponent<UILabel>();
		label.text = Util.CommaFotmat((3000).ToString()) + " coin";
		
		btn = transform.FindChild("Tab/Panel/Coin/Buy1").GetComponent<UIButtonMessage>();
		btn.target = gameObject;
		btn.functionName = "OnBuyCoin1";
		label = btn.gameObject.transform.FindChild("BuyText").GetComponent<UILabel>();
		label.text = string.Format("{0} {1}", StringTable.LOBBY_STORE_CURRENCY, Util.CommaFotmat((4.99f).ToString()));
		label = transform.FindChild("Tab/Panel/Coin/CoinText1").GetComponent<UILabel>();
		label.text = Util.CommaFotmat((15250).ToString()) + " coin";
		
		btn = transform.FindChild("Tab/Panel/Coin/Buy2").GetComponent<UIButtonMessage>();
		btn.target = gameObject;
		btn.functionName = "OnBuyCoin2";
		label = btn.gameObject.transform.FindChild("BuyText").GetComponent<UILabel>();
		label.text = string.Format("{0} {1}", StringTable.LOBBY_STORE_CURRENCY, Util.CommaFotmat((9.99f).ToString()));
		label = transform.FindChild("Tab/Panel/Coin/CoinText2").GetComponent<UILabel>();
		label.text = Util.CommaFotmat((31000).ToString()) + " coin";
		
		btn = transform.FindChild("Tab/Panel/Coin/Buy3").GetComponent<UIButtonMessage>();
		btn.target = gameObject;
		btn.functionName = "OnBuyCoin3";
		label = btn.gameObject.transform.FindChild("BuyText").GetComponent<UILabel>();
		label.text = string.Format("{0} {1}", StringTable.LOBBY_STORE_CURRENCY, Util.CommaFotmat((19.99f).ToString()));
		label = transform.FindChild("Tab/Panel/Coin/CoinText3").GetComponent<UILabel>();
		label.text = Util.CommaFotmat((63000).ToString()) + " coin";
				
		btn = transform.FindChild("Tab/Panel/Coin/Buy4").GetComponent<UIButtonMessage>();
		btn.target = gameObject;
		btn.functionName = "OnBuyCoin4";
		label = btn.gameObject.transform.FindChild("BuyText").GetComponent<UILabel>();
		label.text = string.Format("{0} {1}", StringTable.LOBBY_STORE_CURRENCY, Util.CommaFotmat((49.99f).ToString()));
		label = transform.FindChild("Tab/Panel/Coin/CoinText4").GetComponent<UILabel>();
		label.text = Util.CommaFotmat((160000).ToString()) + " coin";
		
		btn = transform.FindChild("Tab/Panel/Coin/Buy5").GetComponent<UIButtonMessage>();
		btn.target = gameObject;
		btn.functionName = "OnBuyCoin5";
		label = btn.gameObject.transform.FindChild("BuyText").GetComponent<UILabel>();
		label.text = string.Format("{0} {1}", StringTable.LOBBY_STORE_CURRENCY, Util.CommaFotmat((99.99f).ToString()));
		label = transform.FindChild("Tab/Panel/Coin/CoinText5").GetComponent<UILabel>();
		label.text = Util.CommaFotmat((325000).ToString()) + " coin";
		
		btn = null;
		
		// Ticket packs follow the same pattern as the coin packs and target OnBuyTicketN. The
		// shown counts and prices, such as 10 tickets for 0.99, must match the values used in
		// those handlers.
		btn = transform.FindChild("Tab/Panel/Ticket/BuyTicket0").GetComponent<UIButtonMessage>();
		btn.target = gameObject;
		btn.functionName = "OnBuyTicket0";
		label = btn.gameObject.transform.FindChild("BuyText").GetComponent<UILabel>();		
		label.text = string.Format("{0} {1}", StringTable.LOBBY_STORE_CURRENCY, Util.CommaFotmat((0.99f).ToString()));
		label = transform.FindChild("Tab/Panel/Ticket/TicketText0").GetComponent<UILabel>();		
		label.text = Util.CommaFotmat((10).ToString()) + " ticket";
		
		
		btn = transform.FindChild("Tab/Panel/Ticket/BuyTicket1").GetComponent<UIButtonMessage>();
		btn.target = gameObject;
		btn.functionName = "OnBuyTicket1";
		label = btn.gameObject.transform.FindChild("BuyText").GetComponent<UILabel>();		
		label.text = string.Format("{0} {1}", StringTable.LOBBY_STORE_CURRENCY, Util.CommaFotmat((1.99f).ToString()));
		label = transform.FindChild("Tab/Panel/Ticket/TicketText1").GetComponent<UILabel>();		
		label.text = Util.CommaFotmat((21).ToString()) + " ticket";
		
		btn = transform.FindChild("Tab/Panel/Ticket/BuyTicket2").GetComponent<UIButtonMessage>();
		btn.target = gameObject;
		btn.functionName = "OnBuyTicket2";
		label = btn.gameObject.transform.FindChild("BuyText").GetComponent<UILabel>();		
		label.text = string.Format("{0} {1}", StringTable.LOBBY_STORE_CURRENCY, Util.CommaFotmat((3.99f).ToString()));
		label = transform.FindChild("Tab/Panel/Ticket/TicketText2").GetComponent<UILabel>();		
		label.text = Util.CommaFotmat((44).ToString()) + " ticket";
		
		btn = transform.FindChild("Tab/Panel/Ticket/BuyTicket3").GetComponent<UIButtonMessage>();
		btn.target = gameObject;
		btn.functionName = "OnBuyTicket3";
		label = btn.gameObject.transform.FindChild("BuyText").GetComponent<UILabel>();		
		label.text = string.Format("{0} {1}", StringTable.LOBBY_STORE_CURRENCY, Util.CommaFotmat((7.99f).ToString()));
		label = transform.FindChild("Tab/Panel/Ticket/TicketText3").GetComponent<UILabel>();		
		label.text = Util.CommaFotmat((92).ToString()) + " ticket";
		
		btn = transform.FindChild("Tab/Panel/Ticket/BuyTicket4").GetComponent<UIButtonMessage>();
		btn.target = gameObject;
		btn.functionName = "OnBuyTicket4";
		label = btn.gameObject.transform.FindChild("BuyText").GetComponent<UILabel>();		
		label.text = string.Format("{0} {1}", StringTable.LOBBY_STORE_CURRENCY, Util.CommaFotmat((14.99f).ToString()));
		label = transform.FindChild("Tab/Panel/Ticket/TicketText4").GetComponent<UILabel>();		
		label.text = Util.CommaFotmat((180).ToString()) + " ticket";
		
		btn = transform.FindChild("Tab/Panel/Ticket/BuyTicket5").GetComponent<UIButtonMessage>();
		btn.target = gameObject;
		btn.functionName = "OnBuyTicket5";
		label = btn.gameObject.transform.FindChild("BuyText").GetComponent<UILabel>();		
		label.text = string.Format("{0} {1}", StringTable.LOBBY_STORE_CURRENCY, Util.CommaFotmat((29.99f).ToString()));
		label = transform.FindChild("Tab/Panel/Ticket/TicketText5").GetComponent<UILabel>();		
		label.text = Util.CommaFotmat((375).ToString()) + " ticket";

		
		// Fills each panel's fixed description label from the string table.
		transform.FindChild("Tab/Panel/Item/Label_description").GetComponent<UILabel>().text = StringTable.LOBBY_STORE_ITEM_DESCRIPTION;
		transform.FindChild("Tab/Panel/Coin/Label_description").GetComponent<UILabel>().text = StringTable.LOBBY_STORE_COIN_DESCRIPTION;
		transform.FindChild("Tab/Panel/Ticket/Label_description").GetComponent<UILabel>().text = StringTable.LOBBY_STORE_TICKET_DESCRIPTION;
	}
	
	/// <summary>
	/// Returns INVISIBLE, so the store starts hidden.
	/// </summary>
	protected override VisibleFlag GetInitialVisible()
	{
		return VisibleFlag.INVISIBLE;
	}
	
	void Start()
	{
	}
	
	void Update()
	{
	}
	
	/// <summary>
	/// Runs every time the store becomes active. Counts are refreshed first, then the item tab is
	/// forced, so every opening starts on the item tab whatever tab was showing before.
	/// </summary>
	void OnEnable()
	{
		Initialize();
		SetTabPannelToggleState(1);

        // Records a screen view with analytics on each opening.
        GoogleAnalytics.instance().TrackView("보석");
	}

	void OnDisable()
	{
	}
	
	private void Initialize()
	{
		UpdatePlayItemList();
	}
	
	/// <summary>
	/// Leaves the store by showing the LobbyRoom child view under Lobby.
	/// </summary>
	public void OnCloseBtn()
	{
		ViewManager.Instance().ShowChildView("Lobby", "LobbyRoom");
	}
	
	/// <summary>
	/// Shows exactly one of the four panels: buttonOrder 1 is item, 2 is stamp, 3 is coin and 4 is
	/// ticket. It also swaps the background sprite, resizes it to that sprite's native size with
	/// MakePixelPerfect, and moves the tab checkmark. Any other value changes nothing. The stamp
	/// panel has no tab button, so all three checkmarks are cleared for it.
	/// </summary>
	private void SetTabPannelToggleState(int buttonOrder)
	{
		if(buttonOrder == 1)
		{
			transform.FindChild("Tab/Panel/Item").gameObject.SetActive(true);
			transform.FindChild("Tab/Panel/Stamp").gameObject.SetActive(false);
			transform.FindChild("Tab/Panel/Coin").gameObject.SetActive(false);
			transform.FindChild("Tab/Panel/Ticket").gameObject.SetActive(false);

			mBackGround.spriteName = "04[store]_05_itembox(re-0429)";
			mBackGround.MakePixelPerfect();

			mItemButton.transform.FindChild("Checkmark").gameObject.SetActive(true);
			mCoinButton.transform.FindChild("Checkmark").gameObject.SetActive(false);
			mTicketButton.transform.FindChild("Checkmark").gameObject.SetActive(false);
		}
		if(buttonOrder == 2)
		{
			transform.FindChild("Tab/Panel/Item").gameObject.SetActive(false);
			transform.FindChild("Tab/Panel/Stamp").gameObject.SetActive(true);
			transform.FindChild("Tab/Panel/Coin").gameObject.SetActive(false);
			transform.FindChild("Tab/Panel/Ticket").gameObject.SetActive(false);

			mBackGround.spriteName = "04[store]_06_stamp_box";
			mBackGround.MakePixelPerfect();

			mItemButton.transform.FindChild("Checkmark").gameObject.SetActive(false);
			mCoinButton.transform.FindChild("Checkmark").gameObject.SetActive(false);
			mTicketButton.transform.FindChild("Checkmark").gameObject.SetActive(false);
		}
		else if(buttonOrder == 3)
		{
			transform.FindChild("Tab/Panel/Item").gameObject.SetActive(false);
			transform.FindChild("Tab/Panel/Stamp").gameObject.SetActive(false);
			transform.FindChild("Tab/Panel/Coin").gameObject.SetActive(true);
			transform.FindChild("Tab/Panel/Ticket").gameObject.SetActive(false);

			mBackGround.spriteName = "04[store]_09_coinbox(re-0421)";
			mBackGround.MakePixelPerfect();

			mItemButton.transform.FindChild("Checkmark").gameObject.SetActive(false);
			mCoinButton.transform.FindChild("Checkmark").gameObject.SetActive(true);
			mTicketButton.transform.FindChild("Checkmark").gameObject.SetActive(false);
		}
		else if(buttonOrder == 4)
		{
			transform.FindChild("Tab/Panel/Item").gameObject.SetActive(false);
			transform.FindChild("Tab/Panel/Stamp").gameObject.SetActive(false);
			transform.FindChild("Tab/Panel/Coin").gameObject.SetActive(false);
			transform.FindChild("Tab/Panel/Ticket").gameObject.SetActive(true);

			mBackGround.spriteName = "04[store]_10_ticketbox(re-0421)";
			mBackGround.MakePixelPerfect();

			mItemButton.transform.FindChild("Checkmark").gameObject.SetActive(false);
			mCoinButton.transform.FindChild("Checkmark").gameObject.SetActive(false);
			mTicketButton.transform.FindChild("Checkmark").gameObject.SetActive(true);
		}
	}

	#region ======= STORE ITEM BUTTON EVENT =======

	/// <summary>
	/// Builds six rows in this order: tornado, ice and spray at a buy count of 1, then the same
	/// three at a buy count of 10. The price shown here must match the price
	/// OnConfirmSelectedListItem charges, because the confirm step reads only the sprite and
	/// BuyCountText and never PriceText. For example, the ten-pack tornado row shows 675 coin, and
	/// confirming it calls BuyPlayItem with 675 and 10.
	/// </summary>
	private void SetItemList()
	{
		int count = 0;
		GameObject go = NGUITools.AddChild(mItemGrid, mItemPrefab);
		
		UILabel label = go.transform.FindChild("CountText").GetComponent<UILabel>();
		// Shows the owned count as it stands when the row is built. UpdatePlayItemList rewrites it
		// on every opening.
		count = UserData.Instance.mItemDataList[UserDataType.ITEM_TORNADO];
		label.text = count.ToString();

		label = go.transform.FindChild("PriceText").GetComponent<UILabel>();
		label.text = 75.ToString() + " coin";

		label = go.transform.FindChild("BuyCountText").GetComponent<UILabel>();
		// BuyCountText is offset per item type: x is 100 for tornado, 10 for ice and 55 for spray.
		// The ten-pack rows repeat the same offsets.
		label.transform.localPosition = new Vector3(100, 32, 0);
		label.text = 1.ToString();

		label = go.transform.FindChild("DescriptionText").GetComponent<UILabel>();
		label.text = StringTable.LOBBY_STORE_ITEM_TORNADO_DESCRIPTION;

		UISprite sprite = go.transform.FindChild("Background").GetComponent<UISprite>();
		// This sprite name is the only thing that later tells which item the row sells.
		sprite.spriteName = ItemNames[0];
		 
		UIButtonMessage btn = go.transform.FindChild("Btn_Buy").GetComponent<UIButtonMessage>();
		btn.target = gameObject;
		// Every Buy button calls the same OnClickListItem. Which row was pressed is recovered from
		// UICamera.selectedObject.
		btn.functionName = "OnClickListItem";
		
		//ice
		go = NGUITools.AddChild(mItemGrid, mItemPrefab);
		
		label = go.transform.FindChild("CountText").GetComponent<UILabel>();
		count = UserData.Instance.mItemDataList[UserDataType.ITEM_ICE];
		label.text = count.ToString();

		label = go.transform.FindChild("PriceText").GetComponent<UILabel>();
		label.text = 65.ToString() + " coin";

		label = go.transform.FindChild("BuyCountText").GetComponent<UILabel>();
		label.transform.localPosition = new Vector3(10, 32, 0);
		label.text = 1.ToString();

		label = go.transform.FindChild("DescriptionText").GetComponent<UILabel>();
		label.text = StringTable.LOBBY_STORE_ITEM_ICE_DESCRIPTION;

		sprite = go.transform.FindChild("Background").GetComponent<UISprite>();
		sprite.spriteName = ItemNames[1];
		 
		btn = go.transform.FindChild("Btn_Buy").GetComponent<UIButtonMessage>();
		btn.target = gameObject;
		btn.functionName = "OnClickListItem";
		
		//spray
		go = NGUITools.AddChild(mItemGrid, mItemPrefab);
		
		label = go.transform.FindChild("CountText").GetComponent<UILabel>();
		count = UserData.Instance.mItemDataList[UserDataType.ITEM_SPRAY];
		label.text = count.ToString();
		
		label = go.transform.FindChild("PriceText").GetComponent<UILabel>();
		label.text = 55.ToString() + " coin";
		
		label = go.transform.FindChild("BuyCountText").GetComponent<UILabel>();
		label.transform.localPosition = new Vector3(55, 32, 0);
		label.text = 1.ToString();
		
		label = go.transform.FindChild("DescriptionText").GetComponent<UILabel>();
		label.text = StringTable.LOBBY_STORE_ITEM_SPRAY_DESCRIPTION;

		sprite = go.transform.FindChild("Background").GetComponent<UISprite>();
		sprite.spriteName = ItemNames[2];
		 
		btn = go.transform.FindChild("Btn_Buy").GetComponent<UIButtonMessage>();
		btn.target = gameObject;
		btn.functionName = "OnClickListItem";

		// Ten-pack rows start here. They differ from the single rows only in price and in a
		// BuyCountText of 10.
		go = NGUITools.AddChild(mItemGrid, mItemPrefab);
		
		label = go.transform.FindChild("CountText").GetComponent<UILabel>();
		count = UserData.Instance.mItemDataList[UserDataType.ITEM_TORNADO];
		label.text = count.ToString();

		label = go.transform.FindChild("PriceText").GetComponent<UILabel>();
		label.text = 675.ToString() + " coin";

		label = go.transform.FindChild("BuyCountText").GetComponent<UILabel>();
		label.transform.localPosition = new Vector3(100, 32, 0);
		label.text = 10.ToString();

		label = go.transform.FindChild("DescriptionText").GetComponent<UILabel>();
		label.text = StringTable.LOBBY_STORE_ITEM_TORNADO_DESCRIPTION;

		sprite = go.transform.FindChild("Background").GetComponent<UISprite>();
		sprite.spriteName = ItemNames[0];
		 
		btn = go.transform.FindChild("Btn_Buy").GetComponent<UIButtonMessage>();
		btn.target = gameObject;
		btn.functionName = "OnClickListItem";
		
		//ice
		go = NGUITools.AddChild(mItemGrid, mItemPrefab);
		
		label = go.transform.FindChild("CountText").GetComponent<UILabel>();
		count = UserData.Instance.mItemDataList[UserDataType.ITEM_ICE];
		label.text = count.ToString();
		
		label = go.transform.FindChild("PriceText").GetComponent<UILabel>();
		label.text = 585.ToString() + " coin";
		
		label = go.transform.FindChild("BuyCountText").GetComponent<UILabel>();
		label.transform.localPosition = new Vector3(10, 32, 0);
		label.text = 10.ToString();

		label = go.transform.FindChild("DescriptionText").GetComponent<UILabel>();
		label.text = StringTable.LOBBY_STORE_ITEM_ICE_DESCRIPTION;

		sprite = go.transform.FindChild("Background").GetComponent<UISprite>();
		sprite.spriteName = ItemNames[1];
		 
		btn = go.transform.FindChild("Btn_Buy").GetComponent<UIButtonMessage>();
		btn.target = gameObject;
		btn.functionName = "OnClickListItem";
		
		//spray
		go = NGUITools.AddChild(mItemGrid, mItemPrefab);
		
		label = go.transform.FindChild("CountText").GetComponent<UILabel>();
		count = UserData.Instance.mItemDataList[UserDataType.ITEM_SPRAY];
		label.text = count.ToString();
		
		label = go.transform.FindChild("PriceText").GetComponent<UILabel>();
		label.text = 495.ToString() + " coin";
		
		label = go.transform.FindChild("BuyCountText").GetComponent<UILabel>();
		label.transform.localPosition = new Vector3(55, 32, 0);
		label.text = 10.ToString();
		
		label = go.transform.FindChild("DescriptionText").GetComponent<UILabel>();
		label.text = StringTable.LOBBY_STORE_ITEM_SPRAY_DESCRIPTION;

		sprite = go.transform.FindChild("Background").GetComponent<UISprite>();
		sprite.spriteName = ItemNames[2];
		 
		btn = go.transform.FindChild("Btn_Buy").GetComponent<UIButtonMessage>();
		btn.target = gameObject;
		btn.functionName = "OnClickListItem";
		
		// Reposition lays the newly added children out in the grid. Without it the rows, which
		// AddChild places at the grid's local origin, would overlap.
		mItemGrid.GetComponent<UIGrid>().Reposition();
	}

	/// <summary>
	/// Walks every grid row, identifies its item from the Background sprite, and rewrites the owned
	/// count and the available-cap text. The one-pack and ten-pack rows of an item get identical
	/// values. The cap is the base max from mAttackItemMaxCount plus the stamp passive bonus. For
	/// example, a base of 3 and a bonus of 1 formats LOBBY_STORE_ITEM_AVAILABLE with 4. Rows whose
	/// sprite matches no entry are left unchanged.
	/// </summary>
	private void UpdatePlayItemList()
	{
		UISprite sprite = null;
		GameObject go = null;
		UILabel label = null;
		
		for(int i=0; i<mItemGrid.transform.childCount; i++)
		{
			go = mItemGrid.transform.GetChild(i).gameObject;
			sprite = go.transform.FindChild("Background").GetComponent<UISprite>();
			label = go.transform.FindChild("CountText").GetComponent<UILabel>();
			
			if(ItemNames[0].Equals(sprite.spriteName))
			{
				label.text = UserData.Instance.mItemDataList[UserDataType.ITEM_TORNADO].ToString();
				// label is reused for AvailableText once the count text has been written.
				label = go.transform.FindChild("AvailableText").GetComponent<UILabel>();
                label.text = string.Format(StringTable.LOBBY_STORE_ITEM_AVAILABLE, UserData.Instance.mAttackItemMaxCount[TORNADO] + (GameDataHandler.instance.mInGameInfo.GetStampPassiveAbilityValue(StampPassiveAbility.ADD_TORNADO_ITEM_COUNT)));
			}
			else if(ItemNames[1].Equals(sprite.spriteName))
			{
				label.text = UserData.Instance.mItemDataList[UserDataType.ITEM_ICE].ToString();
				label = go.transform.FindChild("AvailableText").GetComponent<UILabel>();
                label.text = string.Format(StringTable.LOBBY_STORE_ITEM_AVAILABLE, UserData.Instance.mAttackItemMaxCount[ICE] + (GameDataHandler.instance.mInGameInfo.GetStampPassiveAbilityValue(StampPassiveAbility.ADD_ICE_ITEM_COUNT)));
			}
			else if(ItemNames[2].Equals(sprite.spriteName))
			{
				label.text = UserData.Instance.mItemDataList[UserDataType.ITEM_SPRAY].ToString();
				label = go.transform.FindChild("AvailableText").GetComponent<UILabel>();
                label.text = string.Format(StringTable.LOBBY_STORE_ITEM_AVAILABLE, UserData.Instance.mAttackItemMaxCount[SPRAY] + (GameDataHandler.instance.mInGameInfo.GetStampPassiveAbilityValue(StampPassiveAbility.ADD_SPRAY_ITEM_COUNT)));
				
			}	
		}
	}

	/// <summary>
	/// Buys addCount of the item at index for price coins. The new list is a clone of the item
	/// counts with only index changed, and the server receives the coin balance already reduced.
	/// For example, 1000 coins buying ten ice for 585 sends 415, with ice raised by 10. The row
	/// only changes in the success callback. When coins fall short, nothing is sent and the user is
	/// offered the coin tab instead.
	/// </summary>
	private void BuyPlayItem(int index, long price, int addCount)
	{
		long currentCoin = UserData.Instance.mCoin;

		if(currentCoin >= price)
		{
			// Looked up now and captured, together with count, so the success callback writes the
			// value computed here.
			UILabel countLabel = mSelectGo.transform.parent.FindChild("CountText").GetComponent<UILabel>();
			int count = UserData.Instance.mItemDataList[index] + addCount;
			List<int> buyList = UserData.Instance.CloneItemDataList();
			buyList[index] = count;
			
			// Uses mSelectGo for the scale tween before clearing it; swapping those two steps
			// would pass null to StartTweenTextScaleAnimation. It then sends the new count to the
			// parent lobby and refreshes every row.
			System.Action buyCompleteResult = ()=>
			{
				ViewManager.Instance().ShowLoading(false);
				StartTweenTextScaleAnimation(mSelectGo);
				countLabel.text = count.ToString();
				mSelectGo = null;
				ViewManager.Instance().GetParentView().OnUpdate((int)ViewManager.LobbyUpdateFlag.ITEM, new object[]{count});
				UpdatePlayItemList();
				ViewManager.Instance().ShowMessagePopup(MessageTitleType.STORE, MessageButtonType.OK, StringTable.PURCHASE_BUY_COMPLETE_MESSAGE);
				SoundManager.Instance.PlayFX(SoundData.FX_LOBBY_STORE_PAY);

			};
			
			// Leaves mSelectGo set, so confirming the retry popup reruns SelectedListItem for the
			// same row. SelectedListItem reads UICamera.selectedObject only when mSelectGo is
			// null.
			System.Action buyErrorResult = () =>
			{
				ViewManager.Instance().ShowLoading(false);
				ViewManager.Instance().ShowMessagePopup(MessageTitleType.STORE, MessageButtonType.OK_CANCEL, StringTable.PURCHASE_FAILED_RETRY_MESSAGE);
				mReCallFunc = SelectedListItem;
				ViewManager.Instance().SetMethod(OnConfirmMessage, OnCancelMessage);	
			};
			
			UserData.Instance.SendBuyItem(currentCoin - price, buyList, buyCompleteResult, buyErrorResult);
		}
		else
		{
			// ShowLoading(false) ends the spinner that OnConfirmSelectedListItem started. Pressing
			// OK on this popup switches to the coin tab, and cancel clears the selection.
			mSelectGo = null;
			ViewManager.Instance().ShowLoading(false);
			ViewManager.Instance().GetParentView().OnUpdate((int)ViewManager.LobbyUpdateFlag.ITEM, new object[1]);
			ViewManager.Instance().ShowMessagePopup(MessageTitleType.STORE, MessageButtonType.OK_CANCEL, StringTable.NOT_ENOUGH_COIN_MESSAGE);
			ViewManager.Instance().SetMethod(OnConfirmNoEnoughCoinMessage, OnCancelSelectListItem);
		}
	}
	
	/// <summary>
	/// Message target for every row's Buy button. It plays the click sound, then opens the
	/// confirmation.
	/// </summary>
	public void OnClickListItem()
	{
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_STORE_CLICK);
		SelectedListItem();
	}
	
	/// <summary>
	/// Opens the buy confirmation popup. OK goes to OnConfirmSelectedListItem, and cancel drops the
	/// selection.
	/// </summary>
	public void SelectedListItem()
	{
        ViewManager.Instance().ShowMessagePopup(MessageTitleType.STORE, MessageButtonType.OK_CANCEL, StringTable.PURCHASE_BUY_ITEM_MESSAGE);
        ViewManager.Instance().SetMethod(OnConfirmSelectedListItem, OnCancelSelectListItem);
		
		// On a retry through mReCallFunc, mSelectGo is still set, so the earlier row is kept
		// rather than whatever object is selected now.
		if(mSelectGo == null)
		{
			mSelectGo = UICamera.selectedObject;
		}
	}
	
	private void OnCancelSelectListItem()
	{
		mSelectGo = null;
	}
	
	/// <summary>
	/// Turns the selected row into a purchase. The sprite name picks the item, and BuyCountText
	/// picks the pack, with any count other than 1 treated as the ten-pack. For example, an ice row
	/// with BuyCountText 10 calls BuyPlayItem with ITEM_ICE, 585 and 10. The spinner starts here
	/// and is stopped in BuyPlayItem's callbacks or in its short-of-coins branch.
	/// </summary>
	private void OnConfirmSelectedListItem()
	{
        ViewManager.Instance().ShowLoading(true);
		UISprite sprite = mSelectGo.transform.parent.FindChild("Background").GetComponent<UISprite>();
		// Parses the text that SetItemList wrote, either 1 or 10. Text that is not a number would
		// make int.Parse throw.
		int count = int.Parse(mSelectGo.transform.parent.FindChild("BuyCountText").GetComponent<UILabel>().text);
		
		if(ItemNames[0].Equals(sprite.spriteName))
		{
			if(count == 1)
			{
				BuyPlayItem(UserDataType.ITEM_TORNADO, 75, 1);
			}
			else
			{
				BuyPlayItem(UserDataType.ITEM_TORNADO, 675, 10);
			}
		}
		else if(ItemNames[1].Equals(sprite.spriteName))
		{
			if(count == 1)
			{
				BuyPlayItem(UserDataType.ITEM_ICE, 65, 1);
			}
			else
			{
				BuyPlayItem(UserDataType.ITEM_ICE, 585, 10);
			}
		}
		else if(ItemNames[2].Equals(sprite.spriteName))
		{
			if(count == 1)
			{
				BuyPlayItem(UserDataType.ITEM_SPRAY, 55, 1);
			}
			else
			{
				BuyPlayItem(UserDataType.ITEM_SPRAY, 495, 10);
			}
		}
	}
	
	/// <summary>
	/// Pops the row's count display. CountBg shrinks from 1.5 to 1 and the count label from 1.2 to
	/// 1 over 0.2 seconds, with the label's z scale staying at 1. Begin sets the target scale, and
	/// from is assigned afterwards to set the starting scale.
	/// </summary>
	private void StartTweenTextScaleAnimation(GameObject obj)
	{
		UILabel label = obj.transform.parent.FindChild("CountText").GetComponent<UILabel>();
		
		TweenScale tween = TweenScale.Begin(obj.transform.parent.FindChild("CountBg").gameObject, 0.2f, new Vector3(1.0f, 1.0f, 1.0f));
		tween.from = new Vector3(1.5f, 1.5f, 1.5f);
		tween = TweenScale.Begin(label.gameObject, 0.2f, new Vector3(1.0f, 1.0f, 1.0f));
		tween.from = new Vector3(1.2f, 1.2f, 1.0f);
	}

	/// <summary>
	/// OK on the not-enough-coins popup opens the coin tab so the user can buy coins.
	/// </summary>
	private void OnConfirmNoEnoughCoinMessage()
	{
		SetTabPannelToggleState(3);
	}
	
	/// <summary>
	/// Runs the stored retry once, then clears it. SelectedListItem does not set mReCallFunc, so
	/// clearing it after the call does not lose a new value.
	/// </summary>
	private void OnConfirmMessage()
	{
		if(mReCallFunc != null)
		{
			mReCallFunc();
			mReCallFunc = null;
		}
	}
	
	/// <summary>
	/// Cancel on the retry popup drops both the pending retry and the held row, so the next Buy
	/// press selects afresh.
	/// </summary>
	private void OnCancelMessage()
	{
		if(mReCallFunc != null)
		{
			mSelectGo = null;
			mReCallFunc = null;
		}
	}
	#endregion

	/// <summary>
	/// Resets the scroll list so the item rows start from the top.
	/// </summary>
	public void OnSelectedItem()
	{
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);
		SetTabPannelToggleState(1);
		transform.FindChild("Tab/Panel/Item/ItemScrollList").GetComponent<UIScrollView>().ResetPosition();
	}
	
	public void OnSelectedCoin()
	{
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);
		SetTabPannelToggleState(3);
	}
	
	public void OnSelectedTicket()
	{
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);
		SetTabPannelToggleState(4);
	}
	
	/// <summary>
	/// Chains a native store purchase to a server receipt check. NativeManager.Purchase passes
	/// onCompletePurchase a string whose fields are joined by a fixed delimiter. Fields 1 and 2 go
	/// to VerifyReceipt_android, and on success callback receives amount. payment is not read here.
	/// If verification fails, both buttons of the error popup resend the same stored purchase data.
	/// If the purchase itself fails, the spinner stops and an error popup shows with no retry.
	/// </summary>
	private void Verify_Android(System.Action<long> callback, long amount, string sku, float payment)
	{
		Debug.Log("##### Inapp Verify_Android 1");
		Debug.Log("##### Inapp Verify_Android 2");
		// Holds the last purchase result so the verification-error popup can resend it.
		string purchaseData = null;
		string[] signed = null;
		// Declared as null first so that onErrorVerifyReceipt can capture the variable. It is
		// assigned further down, before any callback can run.
		System.Action<string> onCompletePurchase = null;
			
		System.Action onCompleteVerifyReceipt = () => {
			Debug.Log("##### Inapp Verify_Android 7");
			callback(amount);
		};
		
		System.Action onErrorVerifyReceipt = () =>
		{
			Debug.Log("##### Inapp Verify_Android 6");
			ViewManager.Instance().ShowLoading(false);
			ViewManager.Instance().ShowMessagePopup(MessageTitleType.ERROR, MessageButtonType.OK, StringTable.NETWORK_ERROR_RETRY_MESSAGE);
			ViewManager.Instance().SetMethod(()=>{onCompletePurchase(purchaseData);}, ()=>{onCompletePurchase(purchaseData);});
		};
		
		onCompletePurchase = ((string data) => {
			
			Debug.Log("##### Inapp Verify_Android 5");
			purchaseData = data;
			// Only indexes 1 and 2 are used. A string with fewer than three fields would throw
			// IndexOutOfRangeException here.
			signed = data.Split(new string[]{"!@#$^^!@#$"}, System.StringSplitOptions.None);
			ServerProcess.Instance.VerifyReceipt_android(signed[1], signed[2], onCompleteVerifyReceipt, onErrorVerifyReceipt);	
		});
		
		System.Action<string> onErrorPurchase = ((string msg) => {
			Debug.Log("##### Inapp Verify_Android 4");
			ViewManager.Instance().ShowLoading(false);
			ViewManager.Instance().ShowMessagePopup(MessageTitleType.ERROR, MessageButtonType.OK, StringTable.PURCHASE_FAILED);
		});

		Debug.Log("##### Inapp Verify_Android 3");
		NativeManager.instance.Purchase(sku, onCompletePurchase, onErrorPurchase);
		
	}
	
	/// <summary>
	/// Reports a payment to the server, then credits coins through OnBuyCoin_complete. The amount
	/// sent is payment times 1.1 truncated to int, so 0.99 gives 1.089, sent as 1, and 9.99 gives
	/// about 10.989, sent as 10. The description records the balance before and after, such as
	/// "1000 / 4000" for a 3000 pack on 1000 coins.
	/// </summary>
	private void BuyCoin_VerifyReceipt_complete(long addCoin, float payment, string productId)
	{
		System.Action postSnsCallback = ()=>{ OnBuyCoin_complete(addCoin); }; 
		
		string description = UserData.Instance.mCoin + " / " + (UserData.Instance.mCoin + addCoin);
		
		ServerProcess.Instance.SendPayment((int)(payment * 1.1f), description, productId, postSnsCallback);
	}
	

	private void Verify_Iphone(System.Action<long> callback, long amount, string sku, float payment)
	{

	}
	
	/// <summary>
	/// Runs after the user confirms a coin pack. It logs an analytics event, starts the spinner,
	/// and runs the Android purchase flow with OnBuyCoin_complete as its final step. payment
	/// reaches only the log line, since Verify_Android does not read it.
	/// </summary>
	private void BuyCoin(long addCoin, string sku, float payment)
	{
        GoogleAnalytics.instance().TrackEvent("보석", string.Empty, addCoin + "코인 구매클릭", 0);
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);
		ViewManager.Instance().ShowLoading(true);
		
		Debug.Log ("##### Inapp BuyCoin: " + addCoin + ", " + sku + ", " + payment);
		Verify_Android(OnBuyCoin_complete, addCoin, sku, payment);
	}
	
	/// <summary>
	/// Sends the new absolute balance, not a delta: 1000 coins plus a 15250 pack sends 16250. The
	/// spinner started in BuyCoin stops only in this callback.
	/// </summary>
	private void OnBuyCoin_complete(long addCoin)
	{
		System.Action postSnsCallback = ()=> { 
			ViewManager.Instance().ShowLoading(false);
			ViewManager.Instance().GetParentView().OnUpdate((int)ViewManager.LobbyUpdateFlag.ITEM, new object[]{UserData.Instance.mCoin + addCoin});
			ViewManager.Instance().ShowMessagePopup(MessageTitleType.STORE, MessageButtonType.OK, StringTable.PURCHASE_BUY_COMPLETE_MESSAGE);
			SoundManager.Instance.PlayFX(SoundData.FX_LOBBY_STORE_PAY);
		}; 
	
		UserData.Instance.SendCoin(UserData.Instance.mCoin + addCoin, postSnsCallback);
	}
	
	/// <summary>
	/// Each OnBuyCoinN only sets up the confirm popup. The purchase starts when OK runs buyCoin,
	/// and null is passed for cancel. The amount and sku here must match the labels set in Awake.
	/// </summary>
	public void OnBuyCoin0()
	{
		System.Action buyCoin = ()=>{ BuyCoin(3000, Constants.StoreInfo.COIN_0, 0.99f); };
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_STORE_CLICK);
		ViewManager.Instance().ShowMessagePopup(MessageTitleType.STORE, MessageButtonType.OK_CANCEL, StringTable.PURCHASE_BUY_COIN_MESSAGE);
		ViewManager.Instance().SetMethod(buyCoin, null);
	}
	
	public void OnBuyCoin1()
	{
		System.Action buyCoin = ()=>{ BuyCoin(15250, Constants.StoreInfo.COIN_1, 4.99f); };
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_STORE_CLICK);
		ViewManager.Instance().ShowMessagePopup(MessageTitleType.STORE, MessageButtonType.OK_CANCEL, StringTable.PURCHASE_BUY_COIN_MESSAGE);
		ViewManager.Instance().SetMethod(buyCoin, null);
	}
	
	public void OnBuyCoin2()
	{
		System.Action buyCoin = ()=>{ BuyCoin(31000, Constants.StoreInfo.COIN_2, 9.99f); };
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_STORE_CLICK);
		ViewManager.Instance().ShowMessagePopup(MessageTitleType.STORE, MessageButtonType.OK_CANCEL, StringTable.PURCHASE_BUY_COIN_MESSAGE);
		ViewManager.Instance().SetMethod(buyCoin, null);
	}
	
	public void OnBuyCoin3()
	{
		System.Action buyCoin = ()=>{ BuyCoin(63000, Constants.StoreInfo.COIN_3, 19.99f); };
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_STORE_CLICK);
		ViewManager.Instance().ShowMessagePopup(MessageTitleType.STORE, MessageButtonType.OK_CANCEL, StringTable.PURCHASE_BUY_COIN_MESSAGE);
		ViewManager.Instance().SetMethod(buyCoin, null);
	}
	
	public void OnBuyCoin4()
	{
		System.Action buyCoin = ()=>{ BuyCoin(160000, Constants.StoreInfo.COIN_4, 49.99f); };
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_STORE_CLICK);
		ViewManager.Instance().ShowMessagePopup(MessageTitleType.STORE, MessageButtonType.OK_CANCEL, StringTable.PURCHASE_BUY_COIN_MESSAGE);
		ViewManager.Instance().SetMethod(buyCoin, null);
	}
	
	public void OnBuyCoin5()
	{
		System.Action buyCoin = ()=>{ BuyCoin(325000, Constants.StoreInfo.COIN_5, 99.99f); };
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_STORE_CLICK);
		ViewManager.Instance().ShowMessagePopup(MessageTitleType.STORE, MessageButtonType.OK_CANCEL, StringTable.PURCHASE_BUY_COIN_MESSAGE);
		ViewManager.Instance().SetMethod(buyCoin, null);
	}

	/// <summary>
	/// Ticket handlers use the same confirm-then-buy pattern as the coin handlers, but with literal
	/// sku strings. The amounts must match the TicketTextN labels set in Awake.
	/// </summary>
	public void OnBuyTicket0()
	{
		System.Action buyCoin = ()=>{ BuyTicket(10, "ticket_0", 0.99f); };
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_STORE_CLICK);
		ViewManager.Instance().ShowMessagePopup(MessageTitleType.STORE, MessageButtonType.OK_CANCEL, StringTable.PURCHASE_BUY_TICKET_MESSAGE);
		ViewManager.Instance().SetMethod(buyCoin, null);
	}
	
	public void OnBuyTicket1()
	{
		System.Action buyCoin = ()=>{ BuyTicket(21, "ticket_1", 1.99f); };
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_STORE_CLICK);
		ViewManager.Instance().ShowMessagePopup(MessageTitleType.STORE, MessageButtonType.OK_CANCEL, StringTable.PURCHASE_BUY_TICKET_MESSAGE);
		ViewManager.Instance().SetMethod(buyCoin, null);
	}
	
	public void OnBuyTicket2()
	{
		System.Action buyCoin = ()=>{ BuyTicket(44, "ticket_2", 3.99f); };
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_STORE_CLICK);
		ViewManager.Instance().ShowMessagePopup(MessageTitleType.STORE, MessageButtonType.OK_CANCEL, StringTable.PURCHASE_BUY_TICKET_MESSAGE);
		ViewManager.Instance().SetMethod(buyCoin, null);
	}
	
	public void OnBuyTicket3()
	{
		System.Action buyCoin = ()=>{ BuyTicket(92, "ticket_3", 7.99f); };
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_STORE_CLICK);
		ViewManager.Instance().ShowMessagePopup(MessageTitleType.STORE, MessageButtonType.OK_CANCEL, StringTable.PURCHASE_BUY_TICKET_MESSAGE);
		ViewManager.Instance().SetMethod(buyCoin, null);
	}
	
	public void OnBuyTicket4()
	{
		System.Action buyCoin = ()=>{ BuyTicket(180, "ticket_4", 14.99f); };
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_STORE_CLICK);
		ViewManager.Instance().ShowMessagePopup(MessageTitleType.STORE, MessageButtonType.OK_CANCEL, StringTable.PURCHASE_BUY_TICKET_MESSAGE);
		ViewManager.Instance().SetMethod(buyCoin, null);
	}
	
	public void OnBuyTicket5()
	{
		System.Action buyCoin = ()=>{ BuyTicket(375, "ticket_5", 29.99f); };
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_STORE_CLICK);
		ViewManager.Instance().ShowMessagePopup(MessageTitleType.STORE, MessageButtonType.OK_CANCEL, StringTable.PURCHASE_BUY_TICKET_MESSAGE);
		ViewManager.Instance().SetMethod(buyCoin, null);
	} 
	
	/// <summary>
	/// Same flow as BuyCoin, with OnBuyTicket_complete as the final step after receipt
	/// verification.
	/// </summary>
	private void BuyTicket(long addTicket, string sku, float payment)
	{
		GoogleAnalytics.instance().TrackEvent("보석", string.Empty, addTicket + "티켓 구매클릭", 0);
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);
		ViewManager.Instance().ShowLoading(true);
		Verify_Android(OnBuyTicket_complete, addTicket, sku, payment);
	}
	
	/// <summary>
	/// Sends mTicket plus addTicket cast to int, so 5 tickets plus a 44 pack sends 49. The lobby
	/// receives mTicket as read when the callback runs.
	/// </summary>
	private void OnBuyTicket_complete(long addTicket)
	{
		System.Action postSnsCallback = ()=>{ 
			ViewManager.Instance().ShowLoading(false);
			ViewManager.Instance().GetParentView().OnUpdate((int)ViewManager.LobbyUpdateFlag.ITEM, new object[]{UserData.Instance.mTicket});
			ViewManager.Instance().ShowMessagePopup(MessageTitleType.STORE, MessageButtonType.OK, StringTable.PURCHASE_BUY_COMPLETE_MESSAGE);
			SoundManager.Instance.PlayFX(SoundData.FX_LOBBY_STORE_PAY);
		}; 
	
		UserData.Instance.SendTicket(UserData.Instance.mTicket + (int)addTicket, postSnsCallback);
	}
	
	#region VIEW UPDATE

	public override void OnUpdate()
    {
        
    }

    /// <summary>
    /// Handles lobby messages. The STORE_ENTER_* flags switch to the ticket, coin or stamp tab.
    /// STORE_UPDATE_DATA refreshes the row counts only while the store object is active, because
    /// OnEnable refreshes them on the next opening anyway. param is never read, and other flags are
    /// ignored.
    /// </summary>
    public override void OnUpdate(int flag, object[] param)
    {
        switch ( flag )
        {
            case (int)ViewManager.LobbyUpdateFlag.STORE_ENTER_TICKET:
            {
                SetTabPannelToggleState(4);
            }
            break;

            case (int)ViewManager.LobbyUpdateFlag.STORE_ENTER_COIN:
            {
                SetTabPannelToggleState(3);
            }
            break;

            case (int)ViewManager.LobbyUpdateFlag.STORE_ENTER_STAMP:
            {
                SetTabPannelToggleState(2);
            }
            break;

            case (int)ViewManager.LobbyUpdateFlag.STORE_UPDATE_DATA:
            {
                if(gameObject.activeSelf)
                {
                    UpdatePlayItemList();
                }
            }
            break;

        }
    }
    protected override void CloseView()
    {
       
    }
    #endregion 
}
