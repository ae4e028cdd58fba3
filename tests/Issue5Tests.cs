using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Issue 5: the store (items for coins, coins and tickets for money) and the gotcha, played in the lobby.
[Collection("host")]
public class Issue5Tests
{
	const string Store = "Main/Lobby/Store/Tab/", Gotcha = "Main/Lobby/Popup_Gotcha", Ok = "click ViewManager/MessageBox/ConfirmButton";
	const string BuyTornado = "click Main/Lobby/Store/Tab/Panel/Item/ItemScrollList/UIGrid/StoreItem(Clone)/Btn_Buy";

	// A new guest (first start: tutorial), started again: the lobby (no notice banners on the server).
	internal static HostSession Lobby(Action<Server.WebServer> setup = null, bool launchAgain = true)
	{
		var s = new HostSession();
		s.Web.Notices.Clear();
		setup?.Invoke(s.Web);
		s.Launch().WaitFor("LoginView GoTuto");
		if (launchAgain) s.Launch().WaitFor("StartRewardPopup");
		return s;
	}

	internal static Server.WebServer.User Player(Server.WebServer web) { lock (web.Users) return web.Users.Values.Single(); }

	// Runs the commands, then returns the screen.
	static string Play(HostSession s, params string[] commands)
	{
		foreach (var c in commands) s.Send(c);
		return s.Show();
	}

	static string Record(Server.WebServer web) { lock (web.Users) return string.Join(",", Player(web).Data.Select(d => d.Key + "=" + d.Value)); }

	// Runs the commands that start a draw; once its prize is in the player's record and the game has
	// the answer (its loading cover down), the capsule clips' events (the ball opens on a tap, 8 shows
	// the prize, 9 ends), then the rest; returns the screen.
	static string Draw(HostSession s, string[] start, params string[] rest)
	{
		string before = Record(s.Web);
		foreach (var c in start) s.Send(c);
		for (int i = 0; i < 80 && (Record(s.Web) == before || !Play(s, "click ViewManager/Loading").Contains("no active object at ViewManager/Loading")); i++)
			Play(s, "wait 0.25");
		return Play(s, new[] { "0", "1", "2", "4", "5", "6" }.Select(e => "send " + Gotcha + " OnAnimationState " + e).Append("click " + Gotcha + "/frame/button_open")
			.Concat(new[] { "8", "9" }.Select(e => "send " + Gotcha + " OnAnimationState " + e)).Concat(rest).ToArray());
	}

	// Waits until the lobby's gotcha button has dropped its Free badge (the ad check runs each second),
	// so that a tap opens the paid gotcha.
	static void AdUsed(HostSession s)
	{
		for (int i = 0; i < 40 && !Play(s, "click Main/Lobby/Btn_Gotcha/Free").Contains("no active object at Main/Lobby/Btn_Gotcha/Free"); i++)
			Play(s, "wait 0.25");
	}

	static void NoErrors(HostSession s) => Assert.DoesNotContain("Error:", s.Output);

	// While on, the web server stand-in answers every request with an error (it can't save its players: its file is a folder).
	internal static void ServerFails(HostSession s, bool on) => s.Web.UsersFile = on ? s.DataFolder : null;

	[Fact]
	public void ItemBoughtWithCoinsThenStoreClosedBackToLobbyRoom()
	{
		using var s = Lobby();
		Play(s, "click Main/Lobby/NotChild/Menu/Btn_Store", "click " + Store + "Buttons/Button_Ticket", "click " + Store + "Buttons/Button_Item", BuyTornado, Ok);
		var screen = s.ShowUntil("MessageText: Purchase complete");
		Assert.Contains("MessageText: Purchase complete", screen);
		Assert.Contains("UserInfo/Coin: 225", screen);
		Assert.Equal(225, Player(s.Web).Coin);
		Assert.Equal("4_3_3", Player(s.Web).Data["ATTACK_ITEM"]);
		screen = Play(s, Ok, "send Main/Lobby/Store OnCloseBtn");
		Assert.Contains("Main/Lobby/LobbyRoom [LobbyRoomView]", screen);
		Assert.DoesNotContain("[StoreView]", screen);
		NoErrors(s);
	}

	[Fact]
	public void CoinsAndTicketsForMoneyAreNotPaidSoNothingIsCredited()
	{
		using var s = Lobby();
		var screen = Play(s, "click Main/Lobby/NotChild/Menu/Btn_Store", "click " + Store + "Buttons/Button_Coin", "click " + Store + "Panel/Coin/Buy0", Ok, "wait 1");
		Assert.Contains("MessageText: Payment failed", screen);
		screen = Play(s, Ok, "click " + Store + "Buttons/Button_Ticket", "click " + Store + "Panel/Ticket/BuyTicket0", Ok, "wait 1");
		Assert.Contains("MessageText: Payment failed", screen);
		Assert.Contains("UserInfo/Coin: 300", screen);
		var player = Player(s.Web);
		Assert.Equal((300, 10), (player.Coin, player.Ticket));
		Assert.Empty(player.Receipts);
		NoErrors(s);
	}

	[Fact]
	public void PaidGotchaWithoutEnoughCoinsOpensCoinTabWithEnoughGivesThePrize()
	{
		// The first tap is the free gotcha (an ad is ready); after it the button plays for 300 coins.
		using var s = Lobby(web => { web.NewCoin = 350; web.GotchaResult = "TK1"; });
		Draw(s, new[] { "click Main/Lobby/Btn_Gotcha" }, "click " + Gotcha + "/frame/button_close");
		s.Web.GotchaResult = "GD50";
		AdUsed(s);
		var screen = Draw(s, new[] { "click Main/Lobby/Btn_Gotcha", "click " + Gotcha + "/frame/button_play" });
		Assert.Contains("reward/reward_0/label_amount: 50 coins", screen);
		Assert.Equal((100, 11), (Player(s.Web).Coin, Player(s.Web).Ticket));
		screen = Play(s, "click " + Gotcha + "/frame/button_close", "click Main/Lobby/Btn_Gotcha", "click " + Gotcha + "/frame/button_play");
		Assert.Contains("MessageText: Not enough coins. Buy coins?", screen);
		screen = Play(s, Ok);
		Assert.Contains("Store/Tab/Panel/Coin/CoinText0: 3,000 coin", screen);
		Assert.DoesNotContain(Gotcha, screen);
		Assert.Equal(100, Player(s.Web).Coin);
		NoErrors(s);
	}

	[Fact]
	public void FreeGotchaAfterTheAdShowsThePrizeAndThePrizeList()
	{
		using var s = Lobby(web => web.GotchaResult = "TN2");
		var screen = Draw(s, new[] { "click Main/Lobby/Btn_Gotcha" });
		Assert.Contains("#### AD STATE : hide", s.Output);
		Assert.Contains("reward/reward_0/label_amount: 2", screen);
		Assert.Equal((300L, "5_3_3"), (Player(s.Web).Coin, Player(s.Web).Data["ATTACK_ITEM"]));
		screen = Play(s, "click " + Gotcha + "/frame/button_product");
		Assert.Contains("product/items/item_2/sprite_reward (reward_icon_small_tornado)", screen);
		Assert.Contains("product/items/item_6/sprite_reward (reward_icon_small_blackwood_stamp)", screen);
		Assert.DoesNotContain("/product/", Play(s, "click " + Gotcha + "/frame/button_product"));
		screen = Play(s, "click " + Gotcha + "/frame/button_close");
		Assert.DoesNotContain(Gotcha, screen);
		Assert.Contains("UserInfo/Coin: 300", screen);
		NoErrors(s);
	}

	// A purchase that failed and is not tried again leaves no item chosen: the next tap buys its own item.
	[Fact]
	public void TheItemTappedAfterACancelledRetryIsTheOneBought()
	{
		using var s = Lobby();
		ServerFails(s, true);
		Play(s, "click Main/Lobby/NotChild/Menu/Btn_Store", BuyTornado, Ok);
		s.ShowUntil("MessageText: Try again?");
		ServerFails(s, false);
		Play(s, "click ViewManager/MessageBox/CancelButton", BuyTornado.Replace("(Clone)", "(Clone)#1"), Ok);
		Assert.Contains("UserInfo/Coin: 235", s.ShowUntil("MessageText: Purchase complete"));
		Assert.Equal((235L, "3_4_3"), (Player(s.Web).Coin, Player(s.Web).Data["ATTACK_ITEM"]));
	}

	// Rules

	[Fact]
	public void GotchaResultCodesBecomeRewards()
	{
		// Amounts follow the code; an unknown code gives nothing; a stamp drawn twice gives its price in coins.
		using var s = Lobby(web => { web.NewCoin = 1000; web.GotchaResult = "TN2&XX9"; });
		Draw(s, new[] { "click Main/Lobby/Btn_Gotcha" }, "click " + Gotcha + "/frame/button_close");
		Assert.Equal((1000L, 10, "5_3_3"), (Player(s.Web).Coin, Player(s.Web).Ticket, Player(s.Web).Data["ATTACK_ITEM"]));
		s.Web.GotchaResult = "BW1&BW1";
		AdUsed(s);
		Draw(s, new[] { "click Main/Lobby/Btn_Gotcha", "click " + Gotcha + "/frame/button_play" });
		Assert.Equal(1000 - 300 + 30000, Player(s.Web).Coin);
		Assert.StartsWith("1_1_0_", Player(s.Web).Data["STAMP"]);
		NoErrors(s);
	}

	[Fact]
	public void AnItemNeedsItsFullPriceInCoins()
	{
		// 150 coins: two tornadoes at 75, the last one leaving 0, then a third is refused and the coin tab opens.
		using var s = Lobby(web => web.NewCoin = 150);
		Play(s, "click Main/Lobby/NotChild/Menu/Btn_Store", BuyTornado, Ok);
		s.ShowUntil("MessageText: Purchase complete");
		Play(s, Ok, BuyTornado, Ok);
		s.ShowUntil("MessageText: Purchase complete");
		Play(s, Ok);
		Assert.Equal((0L, "5_3_3"), (Player(s.Web).Coin, Player(s.Web).Data["ATTACK_ITEM"]));
		var screen = Play(s, BuyTornado, Ok, "wait 1");
		Assert.Contains("MessageText: Not enough coins. Buy coins?", screen);
		Assert.Equal((0L, "5_3_3"), (Player(s.Web).Coin, Player(s.Web).Data["ATTACK_ITEM"]));
		screen = Play(s, Ok);
		Assert.Contains("Store/Tab/Panel/Coin/CoinText0: 3,000 coin", screen);
		NoErrors(s);
	}
}

// The paid purchase: only this test's own call makes the store stand-in pay. The host has no way to
// set it, so the second start runs in this process (Program.Start and the host's commands), where
// the test sets Android.Store.Pays itself.
[Collection("engine")]
public class Issue5PaidPurchaseTests
{
	[Fact]
	public void CoinsAndTicketsPaidByTheTestsStoreAreVerifiedAndCredited()
	{
		using var s = Issue5Tests.Lobby(launchAgain: false);
		s.Quit();
		var console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(TextWriter.Synchronized(log));
		Android.Store.Pays = true;
		try
		{
			Runtime.Reset();
			Program.Start(s.DataFolder, s.Web.Url, s.Game.Port.ToString());
			for (int i = 0; i < 300 && !log.ToString().Contains("StartRewardPopup"); i++) Program.Frames(0.1f);
			foreach (var c in new[] { "click Main/Lobby/NotChild/Menu/Btn_Store", "click Main/Lobby/Store/Tab/Buttons/Button_Coin",
				"click Main/Lobby/Store/Tab/Panel/Coin/Buy0", "click ViewManager/MessageBox/ConfirmButton" })
				Program.Run(c);
			for (int i = 0; i < 100 && !Program.Show().Contains("MessageText: Purchase complete"); i++) Program.Frames(0.1f);
			Assert.Contains("MessageText: Purchase complete", Program.Show());
			foreach (var c in new[] { "click ViewManager/MessageBox/ConfirmButton", "click Main/Lobby/Store/Tab/Buttons/Button_Ticket",
				"click Main/Lobby/Store/Tab/Panel/Ticket/BuyTicket0", "click ViewManager/MessageBox/ConfirmButton" })
				Program.Run(c);
			for (int i = 0; i < 100 && !Program.Show().Contains("MessageText: Purchase complete"); i++) Program.Frames(0.1f);
			var player = Issue5Tests.Player(s.Web);
			Assert.Equal((3300L, 20, 2), (player.Coin, player.Ticket, player.Receipts.Count));
			Assert.Contains("UserInfo/Coin: 3,300", Program.Show());
			Assert.DoesNotContain("Error:", log.ToString());
		}
		finally
		{
			Android.Store.Pays = false;
			Console.SetOut(console);
			Runtime.Reset();
		}
	}
}
