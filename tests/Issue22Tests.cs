using System;
using System.IO;
using UnityEngine;
using Xunit;

// Issue 22: the player's saved data (UserData) against the web server stand-in, in the test's own engine.
[Collection("engine")]
public class Issue22Tests
{
	// The game's clock (GameData.RealData, internal to the game).
	static double ServerTime => (double)typeof(UserData).Assembly.GetType("GameData.RealData").GetProperty("ServerTime").GetValue(null);

	// Tickets bought below the maximum carry the tickets regenerated meanwhile and move the regen
	// time on, so a later recount grants none of them again.
	[Fact]
	public void TicketsBoughtBelowTheMaximumMoveTheRegenTimeOn()
	{
		Runtime.Reset();
		Runtime.DataPath = Path.Combine(Path.GetTempPath(), "bingo-issue22-" + Guid.NewGuid().ToString("N"));
		var web = new Server.WebServer();
		web.Start();
		ServerProcess.SERVER_URL = web.Url;
		try
		{
			UserData user = UserData.Instance;
			user.mTicketMaxCount = 10;
			user.mHeartRegenInterval = 600;
			user.mHeartRegenAt = ServerTime - 1300;
			bool done = false;
			user.SendBuyTicket(100, 2, () => done = true, null);
			Issue3Rules.FramesUntil(() => done);
			Assert.True(done);
			Assert.Equal(4, user.mTicket);
			Assert.Equal(4, user.RecountingTicket(user.mTicket).ticket);
		}
		finally
		{
			web.Stop();
			Runtime.Reset();
			if (Directory.Exists(Runtime.DataPath)) Directory.Delete(Runtime.DataPath, true);
		}
	}
}
