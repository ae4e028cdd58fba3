using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

// Plays the game as a person would: the host program in its own process (a fresh start, as on the
// phone), fed the host's commands, against server stand-ins that this test owns and can steer.
public sealed class HostSession : IDisposable
{
	public readonly Server.WebServer Web = new Server.WebServer();
	public readonly Server.GameServer Game = new Server.GameServer();
	public readonly string DataFolder;
	// True: the host starts its own servers, as with the README's start command.
	public bool OwnServers;
	readonly List<string> mLines = new List<string>();
	Process mProcess;

	public HostSession(string dataFolder = null)
	{
		DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "bingo-test-" + Guid.NewGuid().ToString("N"));
		Web.Start();
		Game.Start();
	}

	// Starts (or starts again, with the same data folder) the game.
	public HostSession Launch()
	{
		if (mProcess != null) Quit();
		lock (mLines) mLines.Clear();
		var info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = AppContext.BaseDirectory };
		foreach (var arg in new[] { Path.Combine(AppContext.BaseDirectory, "Host.dll"), "--data", DataFolder })
			info.ArgumentList.Add(arg);
		if (!OwnServers)
			foreach (var arg in new[] { "--web", Web.Url, "--game", Game.Port.ToString() })
				info.ArgumentList.Add(arg);
		mProcess = Process.Start(info);
		mProcess.OutputDataReceived += (s, e) => { if (e.Data != null) lock (mLines) mLines.Add(e.Data); };
		mProcess.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (mLines) mLines.Add(e.Data); };
		mProcess.BeginOutputReadLine();
		mProcess.BeginErrorReadLine();
		return this;
	}

	public void Send(string command) => mProcess.StandardInput.WriteLine(command);

	// Waits until a printed line contains the text; fails the test with the output otherwise.
	public string WaitFor(string text, double seconds = 20)
	{
		var end = DateTime.UtcNow.AddSeconds(seconds);
		while (DateTime.UtcNow < end)
		{
			lock (mLines)
				foreach (var line in mLines)
					if (line.Contains(text)) return line;
			Thread.Sleep(50);
		}
		Assert.Fail("no line with \"" + text + "\" within " + seconds + " s; output:\n" + Output);
		return null;
	}

	// The screen after the command `show`.
	public string Show()
	{
		int start;
		lock (mLines) start = mLines.Count;
		var mark = "--" + Guid.NewGuid().ToString("N");
		Send("show");
		Send(mark);
		WaitFor(mark);
		lock (mLines) return string.Join("\n", mLines.GetRange(start, mLines.Count - start));
	}

	// The screen once it shows the text (the game answers in its own time); fails the test otherwise.
	public string ShowUntil(string text, double seconds = 20)
	{
		for (int i = 0; i < seconds * 4; i++, Send("wait 0.25"))
			if (Show() is var screen && screen.Contains(text)) return screen;
		Assert.Fail("no \"" + text + "\" on the screen:\n" + Show() + "\n" + Output);
		return null;
	}

	public string Output { get { lock (mLines) return string.Join("\n", mLines); } }

	// True once the game ends by itself (Application.Quit) within the given seconds.
	public bool Exited(double seconds) => mProcess.WaitForExit(TimeSpan.FromSeconds(seconds));

	public void Quit()
	{
		try { Send("quit"); } catch (IOException) { }
		if (!mProcess.WaitForExit(5000)) mProcess.Kill(true);
		mProcess.WaitForExit();
		mProcess = null;
	}

	public void Dispose()
	{
		if (mProcess != null) Quit();
		Web.Stop();
		Game.Stop();
		try { Directory.Delete(DataFolder, true); } catch (IOException) { }
	}
}
