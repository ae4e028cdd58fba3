using System.Threading;
using UnityEngine;
using Xunit;

// Issue 8: the tutorial a brand-new guest is sent to, played to its end by sending its steps.
[Collection("host")]
public class Issue8Tests
{
	// Shows the screen until it holds the text (the steps fade in over about a second or more).
	static string Until(HostSession s, string text, int tries = 40)
	{
		for (int i = 0; i < tries; i++)
		{
			var screen = s.Show();
			if (screen.Contains(text)) return screen;
			Thread.Sleep(250);
		}
		Assert.Fail("screen never showed \"" + text + "\"; output:\n" + s.Output);
		return null;
	}

	static HostSession StartTutorial()
	{
		var s = new HostSession().Launch();
		s.WaitFor("LoginView GoTuto", 30);
		Until(s, "TutoMain/StepUI/Text_0: Starting the tutorial.");
		return s;
	}

	[Fact]
	public void LobbyTutorialStepsThroughToAFullRoomThenLoadsThePlayTutorial()
	{
		using var s = StartTutorial();
		foreach (var text in new[] { "first press the \"Get Ready\" button", "Choose the room level.", "Choose the number of cards", "\"Enter Game Room\" button" })
		{
			s.Send("send TutoMain OnStep");
			Until(s, text);
		}
		s.Send("send TutoMain OnStep");
		var room = Until(s, "UserInfo7/Label_Name: Player 7");
		Assert.Contains("TutoMain/TutoLobby/GameRoom [TutoGameRoomView]", room);
		Assert.Contains("UserInfo0/Label_Name: me", room);
		Assert.Contains("TutoMain/Step5/Text_0: As soon as every player has entered", room);
		// Step 5 moves on by itself to the play tutorial.
		Until(s, "TutoPlay/StepUI/Text_0: Now let us explain how the game is played.", 120);
		Assert.DoesNotContain("Error:", s.Output);
	}

	[Fact]
	public void PlayTutorialRunsToTheResultPopupSavesCheckTutoAndOpensTheLobby()
	{
		using var s = StartTutorial();
		for (int i = 0; i < 5; i++) { s.Send("send TutoMain OnStep"); s.Send("wait 0.3"); }
		Until(s, "TutoPlay/StepUI/Text_0: Now let us explain how the game is played.", 120);
		var steps = new[]
		{
			"Ball(Clone)/Number: 26",                          // 1: a ball, its cell to stamp
			"the play time gauge fills up",                    // 2: stamped, the gauge and the play item
			"Ball(Clone)/Number: 66",                          // 3: the item dropped on a cell, the next ball
			"Attack/TornadoCountText: 1",                      // 4: stamped, the tornado won
			"it jumbles the numbers on a rival's card",        // 5
			"find the one most likely to win, and attack.",    // 6: the tornado button
			"find the one most likely to win, and attack.",    // 7: the targets
			"Finally, here is how to complete a bingo",        // 8: the tornado on "First"
			"or when the four corner numbers are marked.",     // 9: the four bingo patterns
			"completes a diagonal bingo has come up",          // 10: ball 8
			"you only win if you press the BINGO button",      // 11: stamped, the diagonal is complete
			"TutoPlay/TutoPlay/Popup/CoinText: 300",           // 12: bingo and the result popup
		};
		foreach (var text in steps)
		{
			s.Send("send TutoPlay OnStep");
			Until(s, text);
		}
		Assert.Contains("TutoPlay/TutoPlay/Attack/TornadoCountText: 0", s.Show()); // spent on "First"
		s.Send("send TutoPlay OnStep");
		Until(s, "Main/Notice [NoticeView]", 120);
		Assert.DoesNotContain("Error:", s.Output);
		s.Quit();
		Runtime.DataPath = s.DataFolder;
		Assert.Equal(1, new EncryptedPlayerPrefs("").GetInt("check_tuto"));
	}
}
