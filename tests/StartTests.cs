/*
 * Launches the host, waits for the login to start, then checks that the entry scene shows the
 * login view.
 */
using Xunit;

[Collection("host")]
public class StartTests
{
	[Fact]
	public void SplashFadesInThenEntrySceneStartsTheLogin()
	{
		using var session = new HostSession().Launch();
		session.WaitFor("Start Login");
		Assert.Contains("Entry/Login [LoginView]", session.Show());
	}
}
