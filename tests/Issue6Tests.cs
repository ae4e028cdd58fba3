using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// Issue 6: quick join and the waiting room, played through the host against the TCP game-server stand-in.
[Collection("host")]
public class Issue6Tests
{
	const string Ready = "Main/Lobby/NotChild/Menu/Btn_GameReady", Join = "Main/Lobby/Popup_GameReady/Btn_JoinRoom",
		Confirm = "ViewManager/MessageBox/ConfirmButton";

	// A returning guest in the lobby (the first start is the tutorial); the server's frame log is kept.
	static HostSession Lobby(List<string> tcp, Action<HostSession> setup = null)
	{
		var s = new HostSession();
		s.Web.Notices.Clear();
		// The game server logs from its own threads, so every access to tcp takes the list's lock,
		// here and in FromClient.
		s.Game.Log = line => { lock (tcp) tcp.Add(line); };
		setup?.Invoke(s);
		// If either launch never reaches its login step, the session is disposed before the
		// failure propagates, because the caller's using never receives it.
		try
		{
			s.Launch().WaitFor("LoginView GoTuto");
			s.Launch().WaitFor("LoginView GoLobby");
		}
		catch { s.Dispose(); throw; }
		s.Send("wait 1");
		return s;
	}

	static void WaitCount(HostSession s, string text, int count, double seconds = 20)
	{
		// Counts output lines that contain the text, not occurrences, and fails with the full
		// output at the deadline. A rejoin waits for a count of 2 because the first MAKE_ROOM is
		// still in the output.
		var end = DateTime.UtcNow.AddSeconds(seconds);
		while (s.Output.Split('\n').Count(l => l.Contains(text)) < count)
		{
			Assert.True(DateTime.UtcNow < end, "\"" + text + "\" not seen " + count + " times:\n" + s.Output);
			Thread.Sleep(50);
		}
	}

	static string[] FromClient(List<string> tcp)
	{
		// Only lines marked " -> 0x" are frames the server got from the client. Each is cut to the
		// text from its first "0x", the protocol code the asserts compare.
		lock (tcp) return tcp.Where(l => l.Contains(" -> 0x")).Select(l => l.Substring(l.IndexOf("0x"))).ToArray();
	}

	[Fact]
	public void JoinRoomFillsTheWaitingRoomWithBotsOneByOneThenTheCardsFlipIn()
	{
		var tcp = new List<string>();
		// Bots join every 0.4 s, so the room fills within the wait.
		using var s = Lobby(tcp, x => x.Game.BotJoinInterval = 0.4);
		s.Send("click " + Ready);
		s.Send("click " + Join);
		s.WaitFor("S2C_MAKE_ROOM: 0");
		s.WaitFor("S2C_JOIN_USER");
		var room = s.Show();
		Assert.Contains("Main/Lobby/GameRoom/TitleLevel: EASY", room);
		Assert.Contains("Main/Lobby/GameRoom/TipMessage: ", room);
		Assert.Matches(@"GameRoom/JoinMessage: \d players have joined", room);
		// Checked right after the first bot joins: the room must still be waiting.
		Assert.DoesNotContain("S2C_START_GAME", s.Output);

		s.WaitFor("S2C_START_GAME");
		var cards = s.ShowUntil("GameRoom/UserTable/UserInfo7/Label_Name: ");    // the cards flip in one by one
		for (int i = 0; i < 8; i++) Assert.Contains("GameRoom/UserTable/UserInfo" + i + "/Label_Name: ", cards);
		var log = s.Output;
		// Seven bot joins fill the seats next to the player (UserInfo0 to UserInfo7), all before
		// the room is closed for play.
		Assert.Equal(7, log.Split('\n').Count(l => l.Contains("S2C_JOIN_USER")));
		Assert.True(log.LastIndexOf("S2C_JOIN_USER") < log.IndexOf("S2C_END_WAIT_ROOM"));
		// LOGIN, the held QUICK_JOIN, END_WAIT_ROOM (the master's full room), READY_GAME.
		Assert.Equal(new[] { "0x6301", "0x2001", "0x2005", "0x2006" }, FromClient(tcp));
	}

	[Fact]
	public void LeavingTheWaitingRoomGoesBackToTheLobbyAndTheLineServesTheNextJoin()
	{
		var tcp = new List<string>();
		// A bot every 5 s keeps the room from filling before the player leaves.
		using var s = Lobby(tcp, x => x.Game.BotJoinInterval = 5);
		s.Send("click " + Ready);
		s.Send("click " + Join);
		s.WaitFor("S2C_MAKE_ROOM: 0");
		s.Send("send Main/Lobby/GameRoom OnClose");
		Assert.Contains("MessageText: Go back to the lobby?", s.Show());
		s.Send("click " + Confirm);
		s.WaitFor("S2C_LEAVE_ROOM: 0");
		s.Send("wait 0.5");
		var lobby = s.Show();
		Assert.Contains("Main/Lobby/LobbyRoom [LobbyRoomView]", lobby);
		Assert.DoesNotContain("[GameRoomView]", lobby);

		s.Send("click " + Ready);
		s.Send("click " + Join);
		WaitCount(s, "S2C_MAKE_ROOM: 0", 2);
		Assert.Contains("Main/Lobby/GameRoom [GameRoomView]", s.Show());
		// One "Join IP" line means the second join reused the open line. The frame list agrees: no
		// second 0x6301.
		Assert.Single(s.Output.Split('\n'), l => l.StartsWith("Join IP"));
		Assert.Equal(new[] { "0x6301", "0x2001", "0x2004", "0x2001" }, FromClient(tcp));
	}

	[Fact]
	public void JoinChecksTheTicketsAndANewerTerminateNoticeQuits()
	{
		var tcp = new List<string>();
		using var s = Lobby(tcp, x => x.Web.NewTicket = 1);
		s.Send("click " + Ready);
		s.Send("click " + Join);      // two tickets in the easy room
		s.ShowUntil("MessageText: Not enough tickets. Buy tickets?");
		s.Send("click " + Confirm);
		s.Send("wait 0.5");
		var store = s.Show();
		Assert.Contains("Main/Lobby/Store [StoreView]", store);
		Assert.Contains("Main/Lobby/Store/Tab/Panel/Ticket/TicketText0: ", store);

		// Once the server has a terminate notice, the next join shows its message instead of
		// joining, and confirming it quits the app.
		s.Web.TerminateId = 9;
		s.Web.TerminateMessage = "Bingo closes today";
		s.Send("click " + Ready);
		s.Send("click " + Join);
		s.ShowUntil("MessageText: Bingo closes today");
		s.Send("click " + Confirm);
		Assert.True(s.Exited(5));
		// Neither join reached the game server: the ticket check and the notice both stop before
		// any frame is sent.
		Assert.Empty(FromClient(tcp));
	}

	[Fact]
	public void TheWaitingRoomProbesTheLineAfterFifteenSilentSecondsAndAServerGoneShowsTheNetworkError()
	{
		var tcp = new List<string>();
		// A 60 s bot interval keeps the waiting room silent, so only the heartbeat sends anything.
		using var s = Lobby(tcp, x => x.Game.BotJoinInterval = 60);
		s.Send("click " + Ready);
		s.Send("click " + Join);
		s.WaitFor("S2C_MAKE_ROOM: 0");
		var joined = DateTime.UtcNow;
		var end = joined.AddSeconds(22);
		while (!FromClient(tcp).Contains("0x2010") && DateTime.UtcNow < end) Thread.Sleep(100);
		Assert.InRange((DateTime.UtcNow - joined).TotalSeconds, 14.5, 20);   // the game clock may lag, never lead
		// Gives the server's 0x3011 answer time to reach the log before it is checked.
		Thread.Sleep(300);
		lock (tcp) Assert.Contains(tcp, l => l.Contains("<- 0x3011"));

		// Stopping the game server drops the line. The client shows the network error, and
		// confirming it leads back to the lobby.
		s.Game.Stop();
		s.ShowUntil("MessageText: The network is unstable. Please try again later.");
		s.Send("click " + Confirm);
		s.Send("wait 0.5");
		var lobby = s.Show();
		Assert.Contains("Main/Lobby/LobbyRoom [LobbyRoomView]", lobby);
		Assert.DoesNotContain("[GameRoomView]", lobby);
	}
}

// The rules the jobs rest on: NetConnector in-process against a raw loopback listener playing the server.
[Collection("engine")]
public class Issue6NetConnectorRules : IDisposable, ViewEventHandler.IViewEventListener
{
	/// <summary>
	/// An empty view, enough for ViewManager to register and activate Lobby and GameRoom without
	/// their real screens.
	/// </summary>
	class View : ViewBase
	{
		public override void OnUpdate() { }
		public override void OnUpdate(int flag, params object[] param) { }
		protected override void CloseView() { }
		protected override VisibleFlag GetInitialVisible() { return VisibleFlag.VISIBLE; }
	}

	const ushort SessionReady = 0x6001, Login = 0x6302, MakeRoom = 0x3003, EndWaitRoom = 0x3006, StartGame = 0x3007, CheckConnection = 0x3011;
	/// <summary>
	/// Port 0 lets the system pick a free port, which the constructor passes to NetConnector.
	/// </summary>
	readonly TcpListener mListener = new TcpListener(IPAddress.Loopback, 0);
	/// <summary>
	/// Accepted connections, closed in Dispose.
	/// </summary>
	readonly List<TcpClient> mPeers = new List<TcpClient>();
	readonly List<ViewEventHandler.EventType> mEvents = new List<ViewEventHandler.EventType>();
	readonly NetConnector mNet;

	// Main (ViewManager) > Lobby > GameRoom, the views the waiting-room replies report to.
	public Issue6NetConnectorRules()
	{
		// Starts from a fresh engine state so no objects or clock carry over from an earlier test.
		Runtime.Reset();
		mListener.Start();
		var main = new GameObject("Main");
		var vm = main.AddComponent<ViewManager>();
		vm.Initialize(vm);
		main.transform.FindChild("Lobby").gameObject.AddComponent<View>();
		main.transform.FindChild("Lobby/GameRoom").gameObject.AddComponent<View>();
		vm.RegisterView("Lobby");
		vm.ActivieView("Lobby");
		ViewEventHandler.instance.AddListener(this);
		// The loopback address, so the connector dials this listener.
		GameData.GameInfo.BSERVER_IP = "127.0.0.1";
		mNet = new GameObject("Net").AddComponent<NetConnector>();
		mNet.m_iPort = ((IPEndPoint)mListener.LocalEndpoint).Port;
	}

	public void OnViewEvent(ViewEventHandler.EventType type, object[] param) { mEvents.Add(type); }

	public void Dispose()
	{
		foreach (var peer in mPeers) peer.Close();
		mListener.Stop();
	}

	/// <summary>
	/// Layout: a 2-byte size that counts the 4-byte header, the 2-byte protocol code, then the body
	/// with each byte XORed with 0x7D. BitConverter writes in machine byte order, so on a
	/// little-endian machine a 12-byte frame starts 0C 00.
	/// </summary>
	static byte[] Frame(ushort protocol, params byte[][] fields)
	{
		byte[] body = fields.SelectMany(f => f).ToArray();
		byte[] frame = new byte[4 + body.Length];
		BitConverter.GetBytes((ushort)frame.Length).CopyTo(frame, 0);
		BitConverter.GetBytes(protocol).CopyTo(frame, 2);
		for (int i = 0; i < body.Length; i++) frame[4 + i] = (byte)(body[i] ^ 0x7D);
		return frame;
	}

	static byte[] I32(int v) { return BitConverter.GetBytes(v); }

	// The protocol of the next frame the client sent (0 when the client hung up).
	static ushort Read(NetworkStream s)
	{
		// The header is read until all 4 bytes arrive; a zero-byte read means the client closed
		// the line, reported as protocol 0.
		byte[] head = new byte[4];
		for (int got = 0, n; got < 4; got += n)
			if ((n = s.Read(head, got, 4 - got)) == 0) return 0;
		int size = BitConverter.ToUInt16(head, 0);
		// The rest of the frame is read and dropped; these tests only look at the protocol code.
		for (int got = 4, n; got < size; got += n) n = s.Read(new byte[size], 0, size - got);
		return BitConverter.ToUInt16(head, 2);
	}

	static void Write(NetworkStream s, params byte[][] frames)
	{
		// All frames go out in one write, so the client can get them in a single read.
		byte[] all = frames.SelectMany(f => f).ToArray();
		s.Write(all, 0, all.Length);
		s.Flush();
	}

	// Runs frames (real time) until the condition holds.
	static void Until(Func<bool> done)
	{
		var end = DateTime.UtcNow.AddSeconds(5);
		// Real sleeps between frames give the socket reads time to arrive; the final assert fails
		// the test after 5 s.
		while (!done() && DateTime.UtcNow < end) { Runtime.Frame(); Thread.Sleep(10); }
		Assert.True(done());
	}

	// Moves the game clock past a deadline and lets NetConnector act on it.
	static void Later(float seconds)
	{
		Time.Advance(seconds);
		Runtime.Frame();
		Runtime.Frame();
	}

	NetworkStream Accept()
	{
		var peer = mListener.AcceptTcpClient();
		mPeers.Add(peer);
		var s = peer.GetStream();
		s.ReadTimeout = 5000;
		return s;
	}

	// The client's first request opens the line and is held until SESSION_READY and LOGIN 0 have passed.
	NetworkStream Connect(CPacketHeader first, uint netId = 1234)
	{
		mNet.SendDataCheckConnect(first);
		var s = Accept();
		Write(s, Frame(SessionReady, I32((int)netId)));
		Until(() => mNet.m_uiNetID == netId);
		Assert.Equal(0x6301, Read(s));
		// LOGIN result 0 with an empty 32-byte next-server field logs the client in; the last test
		// shows result 32 redirecting instead.
		Write(s, Frame(Login, I32(0), new byte[32]));
		Until(() => mNet.m_bLogin);
		// The held request goes out only after login, so it is the next frame read.
		Assert.Equal(first.GetProtocol(), Read(s));
		return s;
	}

	[Fact]
	public void FramesSplitAcrossReadsAndSeveralInOneReadAreEachHandledInOrder()
	{
		mNet.SendDataCheckConnect(new MSG_C2S_QUICK_JOIN());
		var s = Accept();
		byte[] ready = Frame(SessionReady, I32(1234));
		// Six of the eight bytes: the header and half the net id.
		Write(s, ready.Take(6).ToArray());
		Thread.Sleep(200);
		Runtime.Frame();
		// uint.MaxValue is the net id before any SESSION_READY is handled.
		Assert.Equal(uint.MaxValue, mNet.m_uiNetID);     // half a frame is kept, not handled

		// The rest of SESSION_READY, LOGIN 0 (which sends the held join) and MAKE_ROOM (its answer) in one read.
		Write(s, ready.Skip(6).ToArray(), Frame(Login, I32(0), new byte[32]),
			Frame(MakeRoom, I32(101), I32(8), I32(0), I32(7000), I32(0)));
		Until(() => mNet.m_bLogin);
		Assert.Equal(1234u, mNet.m_uiNetID);
		Assert.Equal(0x6301, Read(s));
		Assert.Equal(0x2001, Read(s));
		// MAKE_ROOM answered the held join in the same read, so nothing is awaited.
		Assert.False(mNet.IsWaitingAck());
	}

	// SESSION_READY padded to a size (the client only reads the net id from it).
	static byte[] Ready(uint netId, int size) { return Frame(SessionReady, I32((int)netId), new byte[size - 8]); }

	[Fact]
	public void FramesWhoseSizeOrSplitRestBeginsWithAZeroByteAreHandled()
	{
		mNet.SendDataCheckConnect(new MSG_C2S_CHECK_CONNECTION());
		var s = Accept();
		Write(s, Ready(1, 256));                          // the size 256 goes out as 00 01
		Until(() => mNet.m_uiNetID == 1);
		byte[] ready = Ready(0x7D, 8);                    // the body's first byte is 0x7D ^ 0x7D = 0
		Write(s, ready.Take(4).ToArray());
		// m_iTailMsgByte at 4 shows the header was kept as a partial frame, so the next read
		// starts with the zero body byte.
		Until(() => mNet.m_iTailMsgByte == 4);
		Write(s, ready.Skip(4).ToArray());
		Until(() => mNet.m_uiNetID == 0x7D);
	}

	[Fact]
	public void AFrameWhoseSizeIsSplitAfterItsFirstByteIsHandled()
	{
		mNet.SendDataCheckConnect(new MSG_C2S_CHECK_CONNECTION());
		var s = Accept();
		byte[] ready = Ready(3, 264);                     // the size 264 goes out as 08 01
		Write(s, ready.Take(1).ToArray());
		// The lone size byte is kept. The next read brings its second byte, the rest of the frame
		// and a second whole frame.
		Until(() => mNet.m_iCurMsgByte == 1);
		Write(s, ready.Skip(1).ToArray(), Ready(4, 8));
		Until(() => mNet.m_uiNetID == 4);
		Assert.True(mNet.IsConnected());
	}

	[Fact]
	public void ReadyGameWaitsTenSecondsForStartGameThenClosesTheLine()
	{
		var s = Connect(new MSG_C2S_CHECK_CONNECTION());
		Write(s, Frame(EndWaitRoom));                     // answered with READY_GAME, which waits for START_GAME
		Until(() => mNet.IsWaitingAck());
		Assert.Equal(0x2006, Read(s));
		// START_GAME with a 2528-byte body (8 x 316) answers READY_GAME and clears the wait, so 11
		// s later the line is still open.
		Write(s, Frame(StartGame, new byte[8 * 316]));
		Until(() => !mNet.IsWaitingAck());
		Later(11);
		Assert.True(mNet.IsConnected());

		Write(s, Frame(EndWaitRoom));
		Until(() => mNet.IsWaitingAck());
		Assert.Equal(0x2006, Read(s));
		Write(s, Frame(CheckConnection));                 // not its answer
		Thread.Sleep(100);
		Runtime.Frame();
		Assert.True(mNet.IsWaitingAck());
		// At 9 s the wait has not run out. At 11 s in all it has, and the connector closes the
		// line, which the listener reads as 0.
		Later(9);
		Assert.True(mNet.IsConnected());
		Later(2);
		Assert.False(mNet.IsConnected());
		Assert.Equal(0, Read(s));
		// Half a second more lets the error event reach the listener, and it arrives once.
		Later(0.5f);
		Assert.Equal(new[] { ViewEventHandler.EventType.NETWORK_ERROR }, mEvents);
	}

	[Fact]
	public void TheHeartbeatProbesAfterFifteenSilentSecondsAndAnUnansweredProbeClosesTheLine()
	{
		var s = Connect(new MSG_C2S_CHECK_CONNECTION());
		mNet.StartCheckConnection();
		Later(14);
		// After 14 s of silence no probe has been sent yet.
		Assert.False(s.DataAvailable);
		Later(2);
		Assert.Equal(0x2010, Read(s));
		Write(s, Frame(CheckConnection));
		Until(() => mNet.DiffSec(0) < 1);                // the answer handled (the silence timer restarts)
		Later(16);                                        // answered: the next probe after the next silence
		Assert.Equal(0x2010, Read(s));
		// The second probe goes unanswered, and 11 s later the connector has closed the line.
		Later(11);
		Assert.False(mNet.IsConnected());
		Assert.Equal(0, Read(s));
		Later(0.5f);
		Assert.Equal(new[] { ViewEventHandler.EventType.NETWORK_ERROR }, mEvents);
	}

	[Fact]
	public void LoginReturn32ReconnectsToTheNextServerAndSendsTheHeldRequestThere()
	{
		mNet.SendDataCheckConnect(new MSG_C2S_QUICK_JOIN());
		var first = Accept();
		Write(first, Frame(SessionReady, I32(1234)));
		Until(() => mNet.m_uiNetID == 1234);
		Assert.Equal(0x6301, Read(first));
		// Result 32 redirects: the 32-byte field holds the next server's address as UTF-16 text,
		// here this same listener, so the test can accept the reconnect.
		var next = new byte[32];
		System.Text.Encoding.Unicode.GetBytes("127.0.0.1").CopyTo(next, 0);
		Write(first, Frame(Login, I32(32), next));
		Until(() => !mNet.IsConnected());
		Assert.Equal(0, Read(first));                     // the held join did not go to the first server

		Thread.Sleep(1000);                               // the real second the game waits: the closed line's last read ends
		// Game time past the reconnect delay; the second Accept then takes the new connection.
		Later(1.1f);
		var second = Accept();
		Write(second, Frame(SessionReady, I32(5678)));
		Until(() => mNet.m_uiNetID == 5678);
		Assert.Equal(0x6301, Read(second));
		Write(second, Frame(Login, I32(0), new byte[32]));
		Until(() => mNet.m_bLogin);
		Assert.Equal(0x2001, Read(second));
		Assert.True(mNet.IsWaitingAck());
		// The redirect is not reported as a network error.
		Assert.Empty(mEvents);
	}
}
