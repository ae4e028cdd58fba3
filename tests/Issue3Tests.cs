/*
 * Drives the start-up chain end to end through HostSession, which launches the game host against
 * the test web server and returns its screen dump as lines of path and value. Each test sets up
 * the server before Launch, then waits for output markers such as "LoginView GoTuto" or polls Show
 * until a path appears. Issue3Rules runs the engine in-process instead, and its FramesUntil is the
 * frame pump that other test classes share.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// Issue 3: start to the lobby - the login chain against the web server stand-in, from the host.
[Collection("host")]
public class Issue3Tests
{
	[Fact]
	public void NewGuestSeesEachStepThenTheTutorialLoads()
	{
		using var s = new HostSession();
		// The 300 ms server delay keeps each login step on screen long enough for the polling
		// below to see it.
		s.Web.Delay = 300;
		s.Launch();
		var states = new List<string>();
		// Collects each new state text in the order it first appears. 23 is the length of the
		// "Entry/Login/StateText: " prefix.
		while (!s.Output.Contains("LoginView GoTuto"))
			foreach (var line in s.Show().Split('\n'))
				if (line.StartsWith("Entry/Login/StateText: ") && !states.Contains(line.Substring(23))) states.Add(line.Substring(23));
		s.ShowUntil("TutoMain/TutoLobby [TutoLobbyView]");
		// The loading text is left out of the comparison, so the check holds whether or not a poll
		// caught it.
		Assert.Equal(new[] { "Setting up the game essentials", "Connecting to the game server", "Loading data from the game server", "BINGO!" },
			states.Where(x => x != "Loading initial game data"));
		// There is exactly one user record, so the guest was created only once.
		Assert.Single(s.Web.Users);
		Assert.DoesNotContain("Error:", s.Output);
	}

	[Fact]
	public void ReturningGuestSeesTheNoticesThenTheLobbyWithTheRecord()
	{
		using var s = new HostSession();
		// The first launch creates the guest and stops at the tutorial. Quit ends that run, so the
		// next Launch is a returning start.
		s.Launch().WaitFor("LoginView GoTuto");
		s.Quit();
		var record = s.Web.Users.Values.Single();
		record.Data["COIN"] = "4321";
		record.Data["TICKET"] = "7";

		s.Launch().WaitFor("LoginView GoLobby");
		s.ShowUntil("Main/Notice [NoticeView]");
		// Polls for at most 10 s (200 × 50 ms) until the second banner file is in the data folder,
		// and only then clicks.
		for (int i = 0; i < 200 && !File.Exists(Path.Combine(s.DataFolder, "files", "banner2")); i++) Thread.Sleep(50); // both images fetched
		s.Send("click Main/Notice/EventNotice");
		s.WaitFor("WebView: " + s.Web.Url + "event/1");
		s.Send("key Escape");
		s.Send("click Main/Notice/EventViewBottomBar/Btn_NotShow");
		s.Send("click Main/Notice/EventNotice/Btn_Close");
		Assert.Contains("Main/Notice [NoticeView]", s.Show()); // the second banner
		s.Send("click Main/Notice/EventNotice/Btn_Close");
		// Coins edited on the server record show up in the header with a thousands separator: 4321
		// becomes 4,321.
		var lobby = s.ShowUntil("Main/Lobby/NotChild/UserInfo/Coin: 4,321");
		Assert.Contains("Main/Lobby/NotChild/UserInfo/Ticket: 7", lobby);
		Assert.DoesNotContain("Main/Notice [NoticeView]", lobby);

		s.Launch().WaitFor("LoginView GoLobby"); // "don't show today": straight to the lobby
		var again = s.ShowUntil("Main/Lobby [LobbyView]");
		Assert.DoesNotContain("Main/Notice", again);
		// The Id is unchanged, so the third start logged the same guest in again instead of
		// creating a new one.
		Assert.Equal(record.Id, s.Web.Users.Values.Single().Id);
		Assert.DoesNotContain("Error:", s.Output);
	}

	[Theory]
	[InlineData("maintenance", "MessageText: Server maintenance in progress.", "LoginView CheckFacebookAuthProcess")]
	[InlineData("4.0.0", "MessageText: A new update is available. Going to the store", "LoginView CheckFacebookAuthProcess")]
	[InlineData("3.1.0", "MessageText: A new update is available. Update now?", "LoginView CheckFacebookAuthProcess")]
	[InlineData("verify", "MessageText: verify error", "LoginView TicketCountingProcess")]
	public void ServerAnswersStopTheChainWithTheirMessage(string answer, string message, string nextStep)
	{
		using var s = new HostSession();
		// Each case sets one server answer: the maintenance flag, a verify result of 0, or a
		// version string (any answer containing a dot).
		s.Web.Maintenance = answer == "maintenance";
		s.Web.Verify = answer == "verify" ? 0 : 1;
		if (answer.Contains('.')) s.Web.Version = answer;
		s.Launch();
		s.ShowUntil(message);
		// Waits one game second before reading again, to show that the chain stays stopped while
		// the message is up.
		s.Send("wait 1");
		s.Show();
		Assert.DoesNotContain(nextStep, s.Output);
		if (answer == "3.1.0") // a minor update may be put off
		{
			s.Send("click ViewManager/MessageBox/CancelButton");
			s.WaitFor(nextStep);
			return;
		}
		s.Send("click ViewManager/MessageBox/ConfirmButton");
		if (answer == "4.0.0")
			s.WaitFor("OpenURL: " + s.Web.MarketUrl);
		else
			Assert.True(s.Exited(5)); // OK ends the game
	}

	[Fact]
	public void BackKeyInTheLoginScreenAndTheLobbyAsksToQuit()
	{
		using var s = new HostSession();
		// A 1.5 s delay holds the chain at the server check long enough to press Escape there.
		s.Web.Delay = 1500;
		s.Launch().WaitFor("LoginView CheckServerProcess");
		s.Send("key Escape");
		s.ShowUntil("ViewManager/MessageBox/MessageText: Quit the game?");
		s.Send("click ViewManager/MessageBox/CancelButton");
		Assert.DoesNotContain("ViewManager/MessageBox", s.Show());
		s.WaitFor("LoginView GoTuto"); // the chain goes on

		s.Web.Delay = 0;
		// With the notices cleared, the next start reaches the lobby without banner popups.
		s.Web.Notices.Clear();
		s.Launch();
		s.ShowUntil("Main/Lobby [LobbyView]");
		s.Send("key Escape");
		s.ShowUntil("ViewManager/MessageBox/MessageText: Quit the game?");
	}
}

// The rules the chain rests on, in-process.
[Collection("engine")]
public class Issue3Rules
{
	// Runs the engine's frames until done, for at most 5 s.
	internal static void FramesUntil(Func<bool> done)
	{
		// done is checked before each frame, so a condition that is already true runs no frame at
		// all.
		for (int i = 0; i < 100 && !done(); i++) Program.Frames(0.05f);
	}

	[Fact]
	public void ServerProcessReportsAFailedStatusAndRetriesAfterANetworkError()
	{
		Runtime.Reset();
		// A fresh temp data folder keeps files and prefs saved by other tests out of this run.
		Runtime.DataPath = Path.Combine(Path.GetTempPath(), "bingo-issue3-" + Guid.NewGuid().ToString("N"));
		Scenes.BuildViewManager();
		// The server is created but not started, so the first request fails and the retry message
		// box opens.
		var web = new Server.WebServer(); // not listening yet
		ServerProcess.SERVER_URL = web.Url;
		try
		{
			SimpleJSON.JSONNode notice = null;
			ServerProcess.Instance.GameNotification(root => notice = root);
			FramesUntil(() => ViewManager.Instance().isVisibleMessageBox());
			Assert.Contains("MessageText: " + StringTable.NETWORK_ERROR_RETRY_MESSAGE, Program.Show());
			Assert.Null(notice);
			web.Start();
			Program.Run("click ViewManager/MessageBox/ConfirmButton"); // OK sends it again
			FramesUntil(() => notice != null);
			Assert.Equal("3.0.0", notice["list"]["version"][0].Value);

			int done = 0, failed = 0;
			// An unsigned receipt counts as a failure: only the failure callback runs, and no
			// message box opens for it.
			ServerProcess.Instance.VerifyReceipt_android("{}", "not signed", () => done++, () => failed++);
			FramesUntil(() => done + failed > 0);
			Assert.Equal((0, 1), (done, failed));
			Assert.False(ViewManager.Instance().isVisibleMessageBox());
		}
		finally
		{
			web.Stop();
			// Runs even when an assertion fails, so the server stops and the static engine state
			// does not leak into later tests.
			Runtime.Reset();
		}
	}

	[Fact]
	public void EncryptedPlayerPrefsRoundTripAndFallBackToTheDefault()
	{
		string folder = Path.Combine(Path.GetTempPath(), "bingo-issue3-" + Guid.NewGuid().ToString("N"));
		Runtime.DataPath = folder;
		var prefs = new EncryptedPlayerPrefs("");
		prefs.SetString("name", "ビンゴ 빙고");
		prefs.SetInt("count", 42);
		Assert.NotEqual("ビンゴ 빙고", PlayerPrefs.GetString("name")); // kept encrypted
		// With a different DataPath the same instance finds nothing and returns the default.
		// Switching back reads the saved values again, even through a new instance.
		Runtime.DataPath = folder + "-other";
		Assert.Equal(5, prefs.GetInt("count", 5)); // another phone: nothing saved
		Runtime.DataPath = folder; // read back from the file
		Assert.Equal("ビンゴ 빙고", new EncryptedPlayerPrefs("").GetString("name"));
		Assert.Equal(42, prefs.GetInt("count"));
		// A plain value written straight under the key cannot be read as encrypted, so both
		// getters fall back to their given defaults.
		PlayerPrefs.SetString("count", "plain text");
		Assert.Equal(7, prefs.GetInt("count", 7));
		Assert.Equal("none", prefs.GetString("count", "none"));
		Directory.Delete(folder, true);
		Directory.Delete(folder + "-other", true);
	}

	[Theory]
	[InlineData("Korean", "게임을 종료하시겠습니까?")]
	[InlineData("Japanese", "ゲームを終了しますか？")]
	[InlineData("English", "Quit the game?")]
	public void StringTableSettingFillsEveryTextInTheLanguage(string language, string exit)
	{
		StringTable.Setting(language);
		StringTable.Setting(language); // a second call replaces, not appends
		Assert.Equal(exit, StringTable.EXIT_MESSAGE_LOBBY);
		// There are still 14 tips after two calls, so the list was replaced and not appended to.
		Assert.Equal(14, StringTable.LOBBYROOM_TIP_MESSAGE_LIST.Count);
		Assert.Equal(StringTable.REWARD_UNIT_COIN, StringTable.RewardUnitNameList["c"]);
		// Scans every public static string field for characters from U+3040 up to U+30FA (hiragana
		// and katakana). For Korean and English none may remain.
		if (language != "Japanese") // no built-in (Japanese) text left over
			Assert.DoesNotContain(typeof(StringTable).GetFields().Where(f => f.FieldType == typeof(string)),
				f => ((string)f.GetValue(null)).Any(c => c >= '\u3040' && c < '\u30fb'));
		// Restores English so later engine tests read English texts.
		StringTable.Setting("English");
	}
}
