/*
 * Plays the lobby's features as a returning guest through HostSession. Lobby runs a first start to
 * the tutorial and lets a test change the server or the guest's record. It then returns once the
 * second start reaches the start reward popup. Tests click paths and read the screen dump, then
 * check it and the server's user record. The helpers turn dump text into numbers or visibility
 * answers, and Issue4RewardTests checks the gift totals in-process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Issue 4: the lobby's jobs, played from the host as a returning guest.
[Collection("host")]
public class Issue4Tests
{
	const string Menu = "click Main/Lobby/NotChild/Menu/";
	const string Confirm = "click ViewManager/MessageBox/ConfirmButton";
	/// <summary>
	/// The stamp prefix is completed with a clone index and a child path, as in "1/Button".
	/// </summary>
	const string Stamp = "click Main/Lobby/LobbyRoom/Tab/Panel/Event/EventList/EventItem(Clone)#";
	const string FacebookLogin = "click Main/Lobby/LobbyRoom/Tab/Panel/Friend/Button_FacebookLogin";

	// A guest's second start (the first goes to the tutorial), with no notice banners: the lobby.
	static HostSession Lobby(Action<HostSession, Server.WebServer.User> steer = null)
	{
		var s = new HostSession();
		// With no notices, the second start goes straight to the lobby without banners.
		s.Web.Notices.Clear();
		s.Launch().WaitFor("LoginView GoTuto");
		// steer runs between the two starts, when the single guest record exists and the next
		// login will read any changes made to it.
		steer?.Invoke(s, s.Web.Users.Values.Single());
		s.Launch().WaitFor("StartRewardPopup");
		return s;
	}

	static string Now(double offset = 0)
	{
		// Returns Unix seconds now plus the offset, as a string for the record's data fields. A
		// negative offset dates a value in the past.
		return (DateTimeOffset.UtcNow.ToUnixTimeSeconds() + offset).ToString();
	}

	static int Tickets(string screen)
	{
		// Reads the first ticket count in the dump. If there is no ticket line, int.Parse throws
		// on the empty group.
		return int.Parse(Regex.Match(screen, @"UserInfo/Ticket: (\d+)").Groups[1].Value);
	}

	// A mark is a bare sprite: a tap on it tells whether it is up.
	static bool IsShown(HostSession s, string path)
	{
		s.Send("click " + path);
		// The host prints "no active object at" for a click on an inactive path, so the absence of
		// that text means the mark is up.
		return !s.Show().Contains("no active object at " + path);
	}

	[Fact]
	public void HeaderCountsTicketsUpEachIntervalUntilMax()
	{
		// A 3 s charge interval and a regen time of now: starting from four, a ticket is added
		// every 3 s up to the maximum of 10.
		using var s = Lobby((h, u) => { h.Web.ChargeTime = 3; u.Data["TICKET"] = "4"; u.Data["HEART_REGEN_AT"] = Now(); });
		string screen = s.ShowUntil("UserInfo/TicketTimer: ");
		Assert.Contains("UserInfo/Coin: 300", screen);
		// Up to 8 allows for intervals that passed while the lobby was loading.
		Assert.InRange(Tickets(screen), 4, 8);
		Assert.Matches(@"UserInfo/TicketTimer: 00:0[0-3]", screen);
		s.Send("wait 3");
		// Waits in 0.25 s steps, at most 20 of them, until the count rises above the first
		// reading.
		for (int i = 0; i < 20 && Tickets(s.Show()) <= Tickets(screen); i++) s.Send("wait 0.25"); // the game clock may lag
		Assert.True(Tickets(s.Show()) > Tickets(screen));
		// Fifteen seconds is five more intervals, which is enough to reach 10 from any count read
		// above.
		s.Send("wait 15");
		s.ShowUntil("UserInfo/Ticket: 10");
		// At the maximum, the countdown label hides and the max label shows instead.
		Assert.False(IsShown(s, "Main/Lobby/NotChild/UserInfo/TicketTimer"));
		Assert.True(IsShown(s, "Main/Lobby/NotChild/UserInfo/TicketTimer_max"));
	}

	[Fact]
	public void MenuSwitchesChildViewsAndGameReadyKeepsItsChoice()
	{
		using var s = Lobby();
		foreach (var (button, view) in new[] { ("Btn_Message", "Message [MessageView]"), ("Btn_Option", "Option [OptionView]"),
			("Btn_Store", "Store [StoreView]"), ("Btn_LobbyRoom", "LobbyRoom [LobbyRoomView]") })
		{
			s.Send(Menu + button);
			string screen = s.Show();
			Assert.Contains("Main/Lobby/" + view, screen);
			// Exactly one of the four child views is shown at a time.
			Assert.Single(Regex.Matches(screen, @"Main/Lobby/\w+ \[(Message|Option|Store|LobbyRoom)View\]"));
		}
		s.Send(Menu + "Btn_GameReady");
		string ready = s.Show();
		Assert.Contains("Popup_GameReady/sprite_stamp (reward_icon_large_wood_stamp)", ready);
		Assert.Contains("Popup_GameReady/Btn_Ticket0/Count: 1", ready);
		Assert.Contains("Popup_GameReady/Btn_Ticket1/Count: 2", ready);
		s.Send("click Main/Lobby/Popup_GameReady/Btn_Normal");
		s.Send("click Main/Lobby/Popup_GameReady/Btn_Ticket0");
		ready = s.Show();
		Assert.Contains("Popup_GameReady/Btn_Ticket1/Count: 6", ready);
		Assert.Contains("Popup_GameReady/Btn_Normal [on]", ready);  // one of a group on, a tap leaves it on
		Assert.Contains("Popup_GameReady/Btn_Easy [off]", ready);

		// After a relaunch the choices are still on, so the popup kept them across starts.
		s.Launch().WaitFor("StartRewardPopup");
		s.Send(Menu + "Btn_GameReady");
		ready = s.Show();
		Assert.Contains("Popup_GameReady/Btn_Ticket0/Count: 3", ready);
		Assert.Contains("Popup_GameReady/Btn_Normal [on]", ready);
		Assert.Contains("Popup_GameReady/Btn_Ticket0 [on]", ready);
	}

	[Fact]
	public void OptionsKeepMusicSoundBlockAndLanguageForTheNextStart()
	{
		using var s = Lobby();
		s.Send(Menu + "Btn_Option");
		// Music is playing before the toggle, which shows that the toggle is what turns it off.
		Assert.Contains("01_bgm_lobby [playing]", s.Show());
		s.Send("click Main/Lobby/Option/Toggle_Music");
		s.Send("click Main/Lobby/Option/Toggle_Sound");
		s.Send("click Main/Lobby/Option/Btn_Help");
		s.WaitFor("OpenURL: https://www.facebook.com/examplepage/");
		string screen = s.Show();
		Assert.Contains("Option/Toggle_Music [off]", screen);
		Assert.Contains("Option/Toggle_Sound [off]", screen);
		Assert.DoesNotContain("[playing]", screen);

		// send calls the handler by name on the view. The prompt asks to refuse first, and once
		// refused it asks to allow.
		s.Send("send Main/Lobby/Option OnClickKakaoReceive");
		Assert.Contains("MessageText: Refuse messages?", s.Show());
		s.Send(Confirm);
		s.Send("send Main/Lobby/Option OnClickKakaoReceive");
		Assert.Contains("MessageText: Allow messages?", s.Show());
		s.Send("click ViewManager/MessageBox/CancelButton");

		s.Send("click Main/Lobby/Option/Btn_Language");
		// Picks Korean and confirms. The relaunch shows Korean menu texts, and music stays off.
		s.Send("send Main/Lobby/Option OnConfirmKor");
		s.Send("send Main/Lobby/Option OnConfirmLanguage");
		s.Launch().WaitFor("StartRewardPopup");
		s.Send(Menu + "Btn_Option");
		screen = s.Show();
		Assert.Contains("Menu/Label_Option: 환경 설정", screen);
		Assert.Contains("Option/Toggle_Music [off]", screen);
		Assert.DoesNotContain("[playing]", screen);
	}

	[Fact]
	public void MailboxTakesAGiftIntoTheCoinsAndDropsIt()
	{
		Server.WebServer.User user = null;
		// These reward fields make the next login deliver a 500-coin gift with this message.
		using var s = Lobby((h, u) => { user = u; u.RewardType = 1; u.RewardValue = 500; u.RewardMsg = "A gift"; });
		Assert.Contains("MessageBox/MessageText: A gift", s.Show());
		s.Send(Confirm);
		Assert.True(IsShown(s, "Main/Lobby/NotChild/Menu/NewMessage_mark"));
		s.Send(Menu + "Btn_Message");
		Assert.Contains("Message/ScrollView/MessageItem(Clone)/Label_Amount: 500 coins", s.Show());
		s.Send("click Main/Lobby/Message/ScrollView/MessageItem(Clone)/Btn_Accept");
		string screen = s.ShowUntil("MessageText: You received the present");
		// The guest starts with 300 coins, so accepting the 500-coin gift gives 800, both on
		// screen and in the server record.
		Assert.Contains("UserInfo/Coin: 800", screen);
		Assert.Contains("Message/Label_Empty: You have no messages", screen);
		Assert.Equal(800, user.Coin);
		// With the mailbox empty, the new-message mark goes away.
		Assert.False(IsShown(s, "Main/Lobby/NotChild/Menu/NewMessage_mark"));
	}

	[Fact]
	public void AttendanceStampsTodayOnceADayForAFacebookPlayer()
	{
		Server.WebServer.User guest = null;
		using var s = Lobby((h, u) => guest = u);
		// A guest gets no attendance popup. Only the Facebook login opens it and stamps day 1.
		Assert.False(IsShown(s, "Main/Lobby/Popup_Attendance"));
		s.Send(FacebookLogin);
		Assert.Contains("Popup_Attendance/items/item_0/amount: 1 tickets", s.ShowUntil("MessageText: Today's attendance present has been given"));
		// The record is looked up under the Facebook user's id, not the guest's.
		Assert.Equal("1", s.Web.Users[FB.User.Id].Data["ATTENDANCE_DAY"]);
		s.Send("send Main/Lobby/Popup_Attendance OnClickClose");
		s.Send(Confirm);
		s.Send(Menu + "Btn_Message");
		Assert.Contains("MessageItem(Clone)/Label_Message: Your day 1 attendance present has been given", s.Show());

		s.Launch().WaitFor("StartRewardPopup");
		// After a same-day relaunch, two seconds pass without the popup and the day is still 1, so
		// attendance is stamped once a day.
		s.Send("wait 2");
		Assert.False(IsShown(s, "Main/Lobby/Popup_Attendance"));
		Assert.Equal("1", s.Web.Users[FB.User.Id].Data["ATTENDANCE_DAY"]);
	}

	[Fact]
	public void StampsListedBoughtWithCoinsAndUsed()
	{
		Server.WebServer.User user = null;
		using var s = Lobby((h, u) => { user = u; u.Data["COIN"] = "100000"; });
		s.Send("click Main/Lobby/LobbyRoom/Tab/Buttons/Button_Event");
		string screen = s.Show();
		Assert.Equal(13, Regex.Matches(screen, @"EventItem\(Clone\)/MainImg ").Count);
		Assert.Contains("EventItem(Clone)/priceLabel: G 45000", screen);
		s.Send(Stamp + "1/Button");
		Assert.Contains("MessageText: Buy this stamp?", s.Show());
		s.Send(Confirm);
		// Waits for the host to print this marker before the header is read.
		s.WaitFor("스템프구매");
		// Stamp 1 costs 45,000, so 100,000 coins leave 55,000.
		Assert.Contains("UserInfo/Coin: 55,000", s.Show());
		Assert.Equal(55000, user.Coin);
		// The second STAMP field turns 1 once stamp 1 is bought. Before the purchase it reads
		// "1_0_0".
		Assert.StartsWith("1_1_0", user.Data["STAMP"]);
		s.Send(Confirm);
		s.Send(Menu + "Btn_GameReady");
		// The newly bought stamp becomes the one shown in the game-ready popup.
		Assert.Contains("sprite_stamp (reward_icon_large_blackwood_stamp)", s.Show());

		s.Send("click Main/Lobby/Popup_GameReady/Btn_Stamp");
		// Using stamp 0 from the popup's stamp list makes it the selected stamp again.
		s.Send(Stamp + "0/Button");
		s.WaitFor("Event Item OnUse");
		s.Send(Menu + "Btn_GameReady");
		Assert.Contains("sprite_stamp (reward_icon_large_wood_stamp)", s.Show());
	}

	[Fact]
	public void RankingsTotalListThenFacebookFriendList()
	{
		using var s = Lobby((h, u) =>
		{
			Server.WebServer.User rival = h.Web.GetUser("rival");
			// The nickname holds a locale before the bar. The ranking shows the name after the
			// bar, with the ja_JP flag.
			rival.NickName = "ja_JP|Rival";
			rival.Data["BINGO_COUNT"] = "7";
		});
		Assert.Contains("Friend/Label_description: Log in to see the friends ranking", s.Show());
		s.Send(FacebookLogin);
		// The Facebook login also opens the attendance popup, which is closed before the rankings
		// are read.
		s.ShowUntil("MessageText: Today's attendance present");
		s.Send("send Main/Lobby/Popup_Attendance OnClickClose");
		s.Send(Confirm);
		string screen = s.Show();
		Assert.DoesNotContain("Friend/Label_description", screen);
		Assert.Contains("ScrollList_0/FriendRankItem(Clone)/Label_Name: Local Player", screen);
		Assert.Contains("ScrollList_0/FriendRankItem(Clone)/Label_RankCount: 1", screen);
		// Button_1 switches to the second list, where both players are ranked.
		s.Send("click Main/Lobby/LobbyRoom/Tab/Panel/Friend/Button_1");
		screen = s.Show();
		Assert.Contains("ScrollList_1/RankItem(Clone)/RankMarker (02[lobby]_01_friendbox_rank_1)", screen);
		Assert.Contains("ScrollList_1/RankItem(Clone)/Label_Name: Rival", screen);
		Assert.Contains("ScrollList_1/RankItem(Clone)/NationalFlag (01[common]_16_flag_JP)", screen);
		Assert.Contains("ScrollList_1/RankItem(Clone)/Label_Name: Local Player", screen);
	}

	// A won bingo (the auto-marking stamp marks every called ball; the bots don't call) sets the check
	// flag; back in the lobby the review popup opens the market, and coming back gives the reward
	// (also when the claim fails once and the network error's retry sends it again).
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ReviewForRewardAfterAWonBingo(bool claimFailsOnce)
	{
		Server.WebServer.User user = null;
		using var s = Lobby((h, u) =>
		{
			user = u;
			// Stamps 0 and 4 are owned, and stamp 4 is chosen below.
			u.Data["STAMP"] = "1_0_0_0_1_0_0_0_0_0_0_0_0";
			// Bots never call bingo or attack, and fast numbers, fast joins and a 4.5 s start keep
			// the game short.
			h.Game.BotsCallBingo = h.Game.BotAttacks = false;
			h.Game.NumberInterval = 0.05;
			h.Game.BotJoinInterval = 0.05;
			h.Game.StartDelay = 4.5;
		});
		s.Send("click Main/Lobby/LobbyRoom/Tab/Buttons/Button_Event");
		s.Send(Stamp + "4/Button");
		s.Send(Menu + "Btn_GameReady");
		s.Send("click Main/Lobby/Popup_GameReady/Btn_JoinRoom");
		s.ShowUntil("Main/Play [PlayView]");
		s.Send("wait 5");
		// Taps Bingo every half second, at most 40 times, until the coin reward popup appears.
		for (int i = 0; i < 40 && !s.Show().Contains("Popup/CoinText"); i++) // claimed once a line is stamped
			foreach (var c in new[] { "click Main/Play/TicketContainerRow/TicketL0/Btn_Bingo", "wait 0.5" }) s.Send(c);
		s.ShowUntil("Popup/CoinText");
		s.Send("wait 3");
		s.Send("click Main/Play/Popup");
		s.ShowUntil("MessageText: Write a review and get 500 gold as a present");
		s.Send(Confirm);
		s.WaitFor("OpenURL: market://");
		// In the failing case the server is set to fail, and it is set back before OK retries the
		// claim.
		Issue5Tests.ServerFails(s, claimFailsOnce);
		// Regaining focus on the lobby, as on return from the market, sends the review claim.
		s.Send("send Main/Lobby OnApplicationFocus true");
		if (claimFailsOnce)
		{
			s.ShowUntil("MessageText: The network is unstable. Reconnecting.");
			Issue5Tests.ServerFails(s, false);
			s.Send(Confirm);
		}
		s.ShowUntil("MessageText: You wrote a review and got the reward");
		Assert.Equal("2", user.Data["EXT_INFO"]);
		s.Send(Confirm);
		s.Send(Menu + "Btn_Message");
		Assert.Contains("MessageItem(Clone)/Label_Amount: 500 coins", s.Show());
	}

	// Rules the jobs rest on.

	[Fact]
	public void TicketsMissedWhileAwayAreAddedWithThePartialIntervalKept()
	{
		Server.WebServer.User user = null;
		// Regen was 950 s ago at 300 s per ticket. Three tickets are added (900 s), so 2 + 3 = 5.
		// The 50 s partial interval is kept, leaving 04:10 on the timer.
		using var s = Lobby((h, u) => { user = u; h.Web.ChargeTime = 300; u.Data["TICKET"] = "2"; u.Data["HEART_REGEN_AT"] = Now(-950); });
		string screen = s.ShowUntil("UserInfo/TicketTimer: ");
		Assert.Equal(5, Tickets(screen));
		Assert.Matches(@"UserInfo/TicketTimer: 04:(0\d|10)", screen);
		// The server record holds the same 5, so the catch-up was saved.
		Assert.Equal(5, user.Ticket);
	}

	[Fact]
	public void StampPurchaseWithoutEnoughCoinsLeadsToTheCoinStore()
	{
		Server.WebServer.User user = null;
		using var s = Lobby((h, u) => { user = u; u.Data["COIN"] = "40000"; });
		s.Send("click Main/Lobby/LobbyRoom/Tab/Buttons/Button_Event");
		// Stamp 1 costs 45,000, which is more than the 40,000 held.
		s.Send(Stamp + "1/Button");
		s.Send(Confirm);
		Assert.Contains("MessageText: Not enough coins. Buy coins?", s.Show());
		s.Send(Confirm);
		string screen = s.Show();
		Assert.Contains("Main/Lobby/Store [StoreView]", screen);
		Assert.Contains("Store/Tab/Panel/Coin/CoinText0", screen);
		// Neither the coins nor the stamps changed on the server.
		Assert.Equal(40000, user.Coin);
		Assert.StartsWith("1_0_0", user.Data["STAMP"]);
	}
}

// The gift rule (SendRewardData.AddValue) in the test's own engine.
[Collection("engine")]
public class Issue4RewardTests
{
	/// <summary>
	/// Gift values add onto copies of the user's totals, so the gift starts from 100 coins and 3
	/// tickets while UserData keeps its own values.
	/// </summary>
	[Fact]
	public void GiftsAddToACopyOfTheTotalsAndDuplicatesTurnIntoGold()
	{
		UnityEngine.Runtime.Reset();
		// Loads the stamp table, whose prices are used when an owned stamp or mark turns into
		// gold.
		MgrTable.AddAssetTable<StampTableData>("Tables/StampTableData");
		UserData user = UserData.Instance;
		user.mCoin = 100;
		user.mTicket = 3;
		user.mStampDataList = user.ConvertStampToLocal("1_1_0_0_0_0_0_0_0_0_0_0_0");
		user.mStampMarkDataList = user.ConvertStampMarkToLocal("0_0_4_0_0_0_0_0_0_0_0_0_0");
		user.mItemDataList = new List<int> { 1, 2, 3 };

		var gift = new GameData.SendRewardData();
		gift.AddValue("c", 50);
		gift.AddValue("t", 2);
		// a2 adds 3 to the second item, so its 2 becomes 5.
		gift.AddValue("a2", 3);
		// Stamp 3 is not owned (field 3 is 0), so it is set owned in the gift's stamp list.
		gift.AddValue("i_s_3", 1);
		gift.AddValue("i_s_1", 1);      // owned: its gold price, 30000
		gift.AddValue("i_m_2", 2);      // one mark whatever the amount: 4 -> 5
		gift.AddValue("i_m_2", 1);      // a sixth: its exchange gold, 5000
		gift.AddValue("i_m_1", 1);      // a mark of an owned stamp: 3000

		// 100 + 50 + 30000 + 5000 + 3000 = 38150.
		Assert.Equal(100 + 50 + 30000 + 5000 + 3000, gift.coin);
		Assert.Equal(5, gift.ticket);
		Assert.Equal(new[] { 1, 5, 3 }, gift.itemDataList);
		Assert.Equal("'1_1_0_1_0_0_0_0_0_0_0_0_0'", user.ConvertStampToServer(gift.stampDataList));
		Assert.Equal(5, gift.stampMarkDataList[2].mCount);
		// The user's own coins, tickets and stamp 3 are unchanged, so the gift worked only on
		// copies.
		Assert.Equal((100L, 3, 0), (user.mCoin, user.mTicket, user.mStampDataList[3].mState));
	}
}
