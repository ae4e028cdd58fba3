using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Issue 7: a bingo game, played from the host after a quick join as a returning guest.
[Collection("host")]
public class Issue7Tests
{
	const string Row = "Main/Play/TicketContainerRow/", Cell = "click " + Row;
	const string Confirm = "click ViewManager/MessageBox/ConfirmButton";
	readonly List<string> mServerLog = new List<string>();

	// A guest's second start (no banners, a fast, quiet game server), the stamp chosen, the quick join.
	HostSession Join(Action<HostSession, Server.WebServer.User> steer = null, int stamp = -1, bool oneCard = false)
	{
		var s = new HostSession();
		s.Web.Notices.Clear();
		s.Game.NumberInterval = 0.3;
		s.Game.BotJoinInterval = 0.05;
		s.Game.StartDelay = 4.5;
		s.Game.BotsCallBingo = s.Game.BotAttacks = false;
		s.Game.Log = line => { lock (mServerLog) mServerLog.Add(line); };
		s.Launch().WaitFor("LoginView GoTuto");
		steer?.Invoke(s, User(s));
		s.Launch().WaitFor("StartRewardPopup");
		if (stamp >= 0)
		{
			s.Send("click Main/Lobby/LobbyRoom/Tab/Buttons/Button_Event");
			s.Send("click Main/Lobby/LobbyRoom/Tab/Panel/Event/EventList/EventItem(Clone)#" + stamp + "/Button");
		}
		s.Send("click Main/Lobby/NotChild/Menu/Btn_GameReady");
		if (oneCard) s.Send("click Main/Lobby/Popup_GameReady/Btn_Ticket0");
		s.Send("click Main/Lobby/Popup_GameReady/Btn_JoinRoom");
		s.ShowUntil("Main/Play [PlayView]");
		return s;
	}

	// Frames the game server sent (<-) or got (->), e.g. "-> 0x6901" (MARKNUMBER).
	int ServerSaw(string pattern) { lock (mServerLog) return mServerLog.Count(l => Regex.IsMatch(l, pattern)); }
	void WaitServer(string text, int count = 1)
	{
		for (int i = 0; i < 100 && ServerSaw(text) < count; i++) System.Threading.Thread.Sleep(100);
		Assert.True(ServerSaw(text) >= count, "the game server never saw " + text);
	}

	// A bare object (no label or named sprite): a tap on it tells whether it is up.
	static bool IsShown(HostSession s, string path) { s.Send("click " + path); return !s.Show().Contains("no active object at " + path); }

	// The cards on the screen ("TicketL0/B_1" -> its number), the balls and the result's prize.
	static Dictionary<string, int> Cards(string screen) => Regex.Matches(screen, @"TicketContainerRow/(Ticket[LR]0/[BINGO]_\d)/number: (\d+)")
		.ToDictionary(m => m.Groups[1].Value, m => int.Parse(m.Groups[2].Value));
	static IEnumerable<int> Balls(string screen) => Regex.Matches(screen, @"Ball\(Clone\)/Number: (\d+)").Select(m => int.Parse(m.Groups[1].Value));
	static long Prize(HostSession s)
	{
		// Once counted up: the count's looping sound over and the text past its starting 0.
		string screen = s.ShowUntil("Popup/CoinText");
		for (int i = 0; i < 40 && (screen.Contains("05_fx_bingo_coin_count [playing]") || screen.Contains("Popup/CoinText: 0\n")); i++, s.Send("wait 0.25"))
			screen = s.Show();
		return long.Parse(Regex.Match(screen, @"Popup/CoinText: (\d+)").Groups[1].Value);
	}

	// Each round taps the cells whose numbers the ball machine has shown (into marked; none if null),
	// and extra.
	static string MarkCalled(HostSession s, HashSet<string> marked, Func<string, bool> done, params string[] extra)
	{
		var called = new HashSet<int>();
		for (int i = 0; i < 300; i++)
		{
			string screen = s.Show();
			called.UnionWith(Balls(screen));
			if (done(screen)) return screen;
			foreach (var cell in Cards(screen))
				if (called.Contains(cell.Value) && marked != null && marked.Add(cell.Key))
					s.Send(Cell + cell.Key);
			foreach (string command in extra) s.Send(command);
			s.Send("wait 0.1");
		}
		Assert.Fail("not done:\n" + s.Show());
		return null;
	}

	// Marks until a card holds a line ("TicketL0/B_3": column B, row 3), claims it once, and reads the
	// counted prize.
	static long WinBingo(HostSession s)
	{
		var marked = new HashSet<string>();
		string card = null;
		MarkCalled(s, marked, screen => (card = new[] { "TicketL0", "TicketR0" }.FirstOrDefault(c => Issue7RuleTests.Card(marked.Where(m => m.StartsWith(c))
			.Select(m => (m[m.Length - 1] - '0', "BINGO".IndexOf(m[c.Length + 1]))).ToArray()).checkBingo())) != null);
		s.Send(Cell + card + "/Btn_Bingo");
		s.ShowUntil("Popup/CoinText");
		s.Send("wait 2");
		return Prize(s);
	}

	static Server.WebServer.User User(HostSession s) => s.Web.Users.Values.Single();

	static void BackToLobby(HostSession s, long coin)
	{
		s.Send("click Main/Play/Popup");
		string lobby = s.ShowUntil("Main/Lobby [LobbyView]");
		Assert.Contains("SoundManager/Sounds/01_bgm_lobby [playing]", lobby);
		Assert.Contains("UserInfo/Coin: " + coin, lobby);
		Assert.Equal(coin, User(s).Coin);
	}

	[Fact]
	public void GameStartsWithTheChosenCardsPaysTheTicketsAndCallsBalls()
	{
		using var s = Join(oneCard: true);
		string screen = s.ShowUntil("BallMachine/Ball(Clone)/Number: ");
		Assert.Equal(24, Cards(screen).Count);      // TicketL0 only; the free centre has no number
		Assert.DoesNotContain("TicketR0/", screen);
		s.ShowUntil("Main/Play/UserInfo/Ticket: 9");    // once the web server has taken the stake
		Assert.Equal(9, User(s).Ticket);
		Assert.Contains("SoundManager/Sounds/01_bgm_game_first [playing]", screen);
	}

	[Fact]
	public void MarkingCalledNumbersGuessesAndOthersMarks()
	{
		using var s = Join((h, u) => h.Game.NumberInterval = 1);
		string screen = s.ShowUntil("BallMachine/Ball(Clone)/Number: ");
		var balls = new HashSet<int>(Balls(screen));
		var cards = Cards(screen);

		// A number not called yet: a guess stamp that comes and goes.
		string guess = cards.First(c => !balls.Contains(c.Value)).Key;
		s.Send(Cell + guess);
		s.Send("wait 0.3");
		s.ShowUntil(Row + guess + "_back (08[stamp]_wood_mark)");
		s.Send(Cell + guess);
		Assert.DoesNotContain(Row + guess + "_back", s.Show());
		Assert.Equal(0, ServerSaw("-> 0x6901"));

		// Called numbers: stamped for good, each sent to the server.
		var marked = new HashSet<string>();
		screen = MarkCalled(s, marked, sc => marked.Count >= 2);
		s.Send("wait 0.3");
		foreach (string cell in marked)
		{
			s.Send(Cell + cell);
			Assert.Contains(Row + cell + "_back (08[stamp]_wood_mark)", s.Show());
		}
		WaitServer("-> 0x6901", marked.Count);

		// The bots' marks show on their mini cards, once a called number is on the first bot's card.
		for (int i = 0; i < 40 && !IsShown(s, "Main/Play/Table/First/MarkPoint(Clone)"); i++) s.Send("wait 0.5");
		Assert.True(IsShown(s, "Main/Play/Table/First/MarkPoint(Clone)"));
	}

	// With waxseal, whose auto marking stamps every called number on the cards: five stamps fill the
	// gauge, its button spreads the item, and the item's cell pays once stamped.
	[Fact]
	public void AutoMarkingFillsThePowerGaugeAndTheItemPays()
	{
		using var s = Join((h, u) =>
		{
			u.Data["STAMP"] = "1_0_0_0_1_0_0_0_0_0_0_0_0";
			(h.Game.RoomSize, h.Web.ProbFlags, h.Web.ProbRatios) = (1, new[] { "TN1" }, new[] { 1, 0 });
		}, stamp: 4);
		Assert.Contains("Attack/TornadoCountText: 3", s.Show());
		MarkCalled(s, null, screen => screen.Contains("caritem_03-tornado_item"), "click Main/Play/Power/Btn_Action");
		Assert.True(ServerSaw("-> 0x6901") >= 5);
		MarkCalled(s, null, screen => screen.Contains("Attack/TornadoCountText: 4"));
	}

	[Fact]
	public void OwnBingoPaysFromThePoolSavesTheResultAndReturnsToTheLobby()
	{
		using var s = Join((h, u) => (h.Game.RoomSize, h.Game.StartDelay, h.Web.FreeChargeT) = (1, 8, 50));

		// A claim without a line: the wrong (guessed) stamp flashes, nothing goes to the server.
		string cell = Cards(s.Show()).First(c => c.Key.StartsWith("TicketL0")).Key;
		s.Send(Cell + cell);
		s.Send("wait 0.3");
		s.Send(Cell + "TicketL0/Btn_Bingo");
		Assert.Contains(Row + cell + "_back ([inplay]07_02-card_wrong)", s.Show());
		Assert.Equal(0, ServerSaw("-> 0x7201"));
		s.Send("wait 1.2");
		s.Send(Cell + cell);

		// The prize of the only player's two cards: 2 tickets x cost 1 x mT 50, mW 50 % of it.
		Assert.Equal(50, WinBingo(s));
		Assert.Equal(1, ServerSaw("-> 0x7201"));
		BackToLobby(s, 350);
		Assert.Equal((1, 8), (User(s).Bingo, User(s).Ticket));
	}

	[Fact]
	public void AnothersBingoEndsTheGameWithTheConsolationPrize()
	{
		using var s = Join((h, u) => (h.Game.BotsCallBingo, h.Game.NumberInterval, h.Web.FreeChargeO) = (true, 0.05, 70));
		s.ShowUntil("Popup/CoinText", 30);
		WaitServer("<- 0x7202 bot");
		s.Send("wait 2");
		// mO 70 % of the pool (every card in the room x cost 1 x mT 10), a seventh of it at level 0:
		// a coin per card in the room (1 or 2 per bot, the player's 2), less one the float 0.01f may cost.
		long prize = Prize(s);
		Assert.InRange(prize, 7, 16);
		BackToLobby(s, 300 + prize);
		Assert.Equal(0, User(s).Bingo);
	}

	// With blackwood, whose defence blocks two attacks (ATTACK_RESULT 2: no ATTACK_USER follows).
	[Fact]
	public void AttacksGoBothWaysAndTheDefenceStampBlocksTwo()
	{
		using var s = Join((h, u) =>
		{
			u.Data["STAMP"] = "1_1_0_0_0_0_0_0_0_0_0_0_0";
			(h.Game.BotDefenceChance, h.Game.BotAttacks, h.Game.BotAttackInterval, h.Game.BotAttackType) = (0, true, 1, 0);
		}, stamp: 1);
		string before = s.Show();

		// The player's ice on the first bot: the server answers 0 and the item is spent.
		s.Send("click Main/Play/Attack/Btn_Ice");
		s.Send("click Main/Play/Table/First/Frame/Action_Btn");
		WaitServer("<- 0x7002 0");
		s.ShowUntil("Attack/IceCountText: 2");

		// The third attack, a tornado, lands: the same numbers change places, the marks go to the server.
		WaitServer("-> 0x7004");
		Assert.Equal((3, 1), (ServerSaw("-> 0x7304"), ServerSaw("<- 0x7003 bot")));
		var a = Cards(before);
		var b = Cards(s.Show());
		Assert.NotEqual(a, b);
		Assert.Equal(a.Values.OrderBy(n => n), b.Values.OrderBy(n => n));

		// A bot's ice covers the cards.
		s.Game.BotAttackType = 1;
		WaitServer("<- 0x7003 bot .* type 1");
		for (int i = 0; i < 40 && !IsShown(s, Row + "TicketL0/IceAttack"); i++) s.Send("wait 0.25");
		Assert.True(IsShown(s, Row + "TicketL0/IceAttack"));
		Assert.True(IsShown(s, Row + "TicketR0/IceAttack"));
	}

	[Fact]
	public void LeavingMidGameSavesTheItemsSpentAndGoesBackToTheLobby()
	{
		using var s = Join((h, u) => h.Game.BotDefenceChance = 0);
		s.Send("click Main/Play/Attack/Btn_Ice");
		s.Send("click Main/Play/Table/First/Frame/Action_Btn");
		s.ShowUntil("Attack/IceCountText: 2");
		s.Send("click Main/Play/Btn_Exit");
		s.Send(Confirm);
		string lobby = s.ShowUntil("Main/Lobby/LobbyRoom [LobbyRoomView]");
		Assert.DoesNotContain("Main/Play", lobby);
		Assert.Contains("SoundManager/Sounds/01_bgm_lobby [playing]", lobby);
		Assert.Equal(1, ServerSaw("-> 0x2004"));
		Assert.Equal("3_2_3", User(s).Data["ATTACK_ITEM"]);

		s.Send("click Main/Lobby/NotChild/Menu/Btn_GameReady");
		s.Send("click Main/Lobby/Popup_GameReady/Btn_JoinRoom");
		Assert.Contains("Attack/IceCountText: 2", s.ShowUntil("Main/Play [PlayView]"));
	}

	// Issue 16: a game cut off by closing the app is settled at the next start's login.
	[Fact]
	public void ClosingTheAppMidGameSettlesTheItemsSpentAtTheNextStart()
	{
		using var s = Join((h, u) => h.Game.BotDefenceChance = 0);
		s.Send("click Main/Play/Attack/Btn_Ice");
		s.Send("click Main/Play/Table/First/Frame/Action_Btn");
		s.ShowUntil("Attack/IceCountText: 2");
		s.Launch().WaitFor("LoginView GoLobby");
		Assert.Equal("3_2_3", User(s).Data["ATTACK_ITEM"]);
	}

	// Greatseal: two numbers markable before any ball (on both cards) and 20 % more gold.
	[Fact]
	public void GreatSealStartsWithTwoMarkableNumbersAndAddsGold()
	{
		using var s = Join((h, u) =>
		{
			u.Data["STAMP"] = "1_0_0_0_0_0_0_0_0_0_0_0_1";
			(h.Game.RoomSize, h.Game.StartDelay, h.Web.FreeChargeT) = (1, 10, 50);
		}, stamp: 12);
		var cards = Cards(s.Show());
		foreach (var cell in cards.Keys.Where(k => k.StartsWith("TicketL0")))
			s.Send(Cell + cell);
		s.Show();
		WaitServer("-> 0x6901", 2);
		Assert.Equal((2, 0), (ServerSaw("-> 0x6901"), ServerSaw("<- 0x6802")));
		foreach (var cell in cards.Keys.Where(k => k.StartsWith("TicketL0")))
			s.Send(Cell + cell);    // the guesses off again; the two matched stay
		Assert.Equal(60, WinBingo(s));
		BackToLobby(s, 360);
	}
}

// The game's rules, in the test's own engine.
[Collection("engine")]
public class Issue7RuleTests
{
	internal static TicketDocument Card(params (int r, int c)[] matched)
	{
		var doc = new TicketDocument();
		for (int r = 0; r < 5; r++)
			for (int c = 0; c < 5; c++)
				doc.SetCellProperties(r, c, new TicketDocument.CellProperties((r * 5 + c + 1).ToString(), -1, 0, (r == 2 && c == 2) || matched.Contains((r, c))));
		return doc;
	}

	static (int, int)[] Line(Func<int, (int, int)> cell) => Enumerable.Range(0, 5).Select(cell).Where(p => p != (2, 2)).ToArray();

	[Fact]
	public void CheckBingoCountsEachLineKindButNotANearMiss()
	{
		Assert.True(Card(Line(i => (2, i))).checkBingo());               // the middle row, with the free centre
		Assert.True(Card(Line(i => (i, 4))).checkBingo());               // a column
		Assert.True(Card(Line(i => (i, i))).checkBingo());               // a diagonal
		Assert.True(Card(Line(i => (i, 4 - i))).checkBingo());           // the other diagonal
		Assert.True(Card((0, 0), (0, 4), (4, 0), (4, 4)).checkBingo());  // the four corners
		Assert.False(Card((0, 1), (0, 2), (0, 3), (0, 4), (1, 0), (2, 0), (3, 0), (4, 0)).checkBingo());  // a row and a column one short
		Assert.False(Card((0, 0), (1, 1), (3, 3), (0, 4), (4, 0)).checkBingo());  // the diagonal one short, three corners
		Assert.False(Card().checkBingo());
	}

	// Prizes of a room with 10 cards, mT 10 (pool 100 x level cost), mW 50, mO 70. (The game takes
	// percents with the float 0.01f and truncates, so pools other than hundreds can lose a coin.)
	static long Prize(bool myBingo, int level, int bingoCount, int stamp)
	{
		Runtime.Reset();
		MgrTable.AddAssetTable<StampTableData>("Tables/StampTableData");
		GameDataHandler.instance.mPlayerInfo = new GameData.PlayerInfo();
		foreach (int tickets in new[] { 4, 3, 2, 1 })
			GameDataHandler.instance.mPlayerInfo.AddPeerInfo(new CPeerInfo { m_iTicket = tickets });
		GameData.InGameInfo info = GameDataHandler.instance.mInGameInfo;
		(info.mT, info.mW, info.mO, info.mRoomLevel) = (10, 50, 70, level);
		UserData user = UserData.Instance;
		(user.mItemDataList, user.mAttackItemMaxCount) = (new List<int> { 3, 3, 3 }, new List<int> { 5, 5, 5 });
		user.mStampDataList = user.ConvertStampToLocal("1_0_1_0_0_0_0_0_0_0_0_0_0");
		user.mStampMarkDataList = user.ConvertStampMarkToLocal("0_0_0_0_0_0_0_0_0_0_0_0_0");
		(user.mBingo, user.CurrentStampIndex) = (bingoCount, stamp);
		var doc = new PlayDocument { mIsMyBingo = myBingo };
		doc.CaculatePlayItem();
		return doc.GetResultCoin();
	}

	[Fact]
	public void TheBallMachineSpeedsUpAfterFifteenBalls()
	{
		Runtime.Reset();
		GameDataHandler.instance.mPlayerInfo = new GameData.PlayerInfo();
		GameData.InGameInfo info = GameDataHandler.instance.mInGameInfo;
		info.mPlaySpeedLevel = 0;
		var view = new GameObject("Play").AddComponent<PlayView>();
		for (int i = 0; i < 14; i++) view.OnUpdate((int)PlayView.UPDATE_METD.SAY_NUMBER, null);
		Assert.Equal(0, info.mPlaySpeedLevel);
		view.OnUpdate((int)PlayView.UPDATE_METD.SAY_NUMBER, null);
		Assert.Equal(1, info.mPlaySpeedLevel);
	}

	[Fact]
	public void ThePrizeComesFromThePool()
	{
		Assert.Equal(50, Prize(true, 0, 0, 0));      // own bingo: half the pool
		Assert.Equal(100, Prize(true, 0, 4, 0));     // the fifth bingo is a double bingo
		Assert.Equal(150, Prize(true, 0, 0, 2));     // ivory: +200 % gold
		Assert.Equal(10, Prize(false, 0, 0, 0));     // another's bingo: mO 70 % of the pool, a seventh at level 0
		Assert.Equal(42, Prize(false, 1, 0, 0));     // a fifth of 210 at level 1
		Assert.Equal(116, Prize(false, 2, 0, 0));    // a third of 350 at level 2
		Assert.Equal(30, Prize(false, 0, 0, 2));     // the gold bonus counts on a consolation too
	}

	[Fact]
	public void TheGoldBonusReadsTheSameOnADeviceWithADecimalComma()
	{
		var culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			Assert.Equal(55, Prize(true, 0, 0, 5));      // cloud: +0.1 gold
		}
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
	}
}
