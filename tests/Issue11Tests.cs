using Xunit;

// Issue 11: a returning player finds what the host's own servers saved, and the prefs outlive the cache.
[Collection("host")]
public class Issue11Tests
{
	// A returning guest's start with the host's own notice banners: closes both, the lobby.
	static void Returning(HostSession s)
	{
		s.Launch().WaitFor("LoginView GoLobby");
		s.ShowUntil("Main/Notice [NoticeView]");
		s.Send("click Main/Notice/EventNotice/Btn_Close");
		s.Send("click Main/Notice/EventNotice/Btn_Close");
	}

	[Fact]
	public void PurchaseAndAttendanceAreKeptAcrossStartsWithTheHostsOwnServers()
	{
		using var s = new HostSession { OwnServers = true };
		s.Launch().WaitFor("LoginView GoTuto");
		Returning(s);
		s.Send("click Main/Lobby/LobbyRoom/Tab/Panel/Friend/Button_FacebookLogin");
		s.ShowUntil("MessageText: Today's attendance present has been given");
		s.Send("send Main/Lobby/Popup_Attendance OnClickClose");
		s.Send("click ViewManager/MessageBox/ConfirmButton");
		s.Send("click Main/Lobby/NotChild/Menu/Btn_Store");
		s.Send("click Main/Lobby/Store/Tab/Buttons/Button_Item");
		s.Send("click Main/Lobby/Store/Tab/Panel/Item/ItemScrollList/UIGrid/StoreItem(Clone)/Btn_Buy");
		s.Send("click ViewManager/MessageBox/ConfirmButton");
		Assert.Contains("UserInfo/Coin: 225", s.ShowUntil("MessageText: Purchase complete"));

		Returning(s);
		string screen = s.ShowUntil("UserInfo/Coin: ");
		Assert.Contains("UserInfo/Coin: 225", screen);
		Assert.DoesNotContain("Popup_Attendance", screen);
	}
}
