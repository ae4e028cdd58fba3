using System.Threading;
using UnityEngine;
using Xunit;

// Issue 8: the tutorial a brand-new guest is sent to, played to its end by tapping its step buttons.
[Collection("host")]
public class Issue8Tests
{
	// The lobby tutorial tapped through its five steps: step 0's button is the image one, steps 1-4 the
	// clear one, each tapped once its text shows.
	static HostSession StartTutorial()
	{
		var s = new HostSession().Launch();
		s.WaitFor("LoginView GoTuto", 30);
		s.ShowUntil("TutoMain/StepUI/Text_0: Starting the tutorial.");
		s.Send("click TutoMain/StepUI/ImageButton");
		foreach (var text in new[] { "first press the \"Get Ready\" button", "Choose the room level.", "Choose the number of cards", "\"Enter Game Room\" button" })
		{
			s.ShowUntil(text);
			s.Send("click TutoMain/StepUI/AlphaButton");
		}
		return s;
	}

	[Fact]
	public void LobbyTutorialStepsThroughToAFullRoomThenLoadsThePlayTutorial()
	{
		using var s = StartTutorial();
		var room = s.ShowUntil("UserInfo7/Label_Name: Player 7");
		Assert.Contains("TutoMain/TutoLobby/GameRoom [TutoGameRoomView]", room);
		Assert.Contains("UserInfo0/Label_Name: me", room);
		Assert.Contains("TutoMain/Step5/Text_0: As soon as every player has entered", room);
		// Step 5 moves on by itself to the play tutorial.
		s.ShowUntil("TutoPlay/StepUI/Text_0: Now let us explain how the game is played.", 30);
		Assert.DoesNotContain("Error:", s.Output);
	}

	[Fact]
	public void PlayTutorialRunsToTheResultPopupSavesCheckTutoAndOpensTheLobby()
	{
		using var s = StartTutorial();
		s.ShowUntil("TutoPlay/StepUI/Text_0: Now let us explain how the game is played.", 30);
		s.Send("wait 1.5");                                    // step 0's panel opens 1 s in; the scene shows its text before that
		var steps = new[] // the button that the step before places, and what the tap on it brings
		{
			("ImageButton", "Ball(Clone)/Number: 26"),                       // 1: a ball, its cell to stamp
			("AlphaButton", "the play time gauge fills up"),                 // 2: stamped, the gauge and the play item
			("AlphaButton", "Ball(Clone)/Number: 66"),                       // 3: the item dropped on a cell, the next ball
			("AlphaButton", "Attack/TornadoCountText: 1"),                   // 4: stamped, the tornado won
			("ImageButton", "it jumbles the numbers on a rival's card"),     // 5
			("ImageButton", "find the one most likely to win, and attack."), // 6: the tornado button
			("AlphaButton", "find the one most likely to win, and attack."), // 7: the targets
			("AlphaButton", "Finally, here is how to complete a bingo"),     // 8: the tornado on "First"
			("ImageButton", "or when the four corner numbers are marked."),  // 9: the four bingo patterns
			("ImageButton", "completes a diagonal bingo has come up"),       // 10: ball 8
			("AlphaButton", "you only win if you press the BINGO button"),   // 11: stamped, the diagonal is complete
			("AlphaButton", "TutoPlay/TutoPlay/Popup/CoinText: 300"),        // 12: bingo and the result popup
		};
		foreach (var (button, text) in steps)
		{
			s.Send("click TutoPlay/StepUI/" + button);
			s.ShowUntil(text);
			s.ShowUntil("TutoPlay/StepUI/Text_0: ");        // the step is set up (its panel last), ready for the next tap
		}
		Assert.Contains("TutoPlay/TutoPlay/Attack/TornadoCountText: 0", s.Show()); // spent on "First"
		s.Send("send TutoPlay OnStep");                        // step 12 places no button: the popup's tap
		s.ShowUntil("Main/Notice [NoticeView]", 30);
		Assert.DoesNotContain("Error:", s.Output);
		s.Quit();
		Runtime.DataPath = s.DataFolder;
		Assert.Equal(1, new EncryptedPlayerPrefs("").GetInt("check_tuto"));
	}
}
