using Xunit;

// Issue 12: what the scenes wire, here the language popup that Settings opens only on its button.
[Collection("host")]
public class Issue12Tests
{
	[Fact]
	public void BackKeyStillAsksToQuitAfterSettingsWasOpenedAndClosed()
	{
		using var s = Issue5Tests.Lobby();
		s.Send("click Main/Lobby/NotChild/Menu/Btn_Option");
		s.Send("click Main/Lobby/NotChild/Menu/Btn_LobbyRoom");
		s.Send("key Escape");
		Assert.Contains("MessageText: Quit the game?", s.Show());
	}
}
