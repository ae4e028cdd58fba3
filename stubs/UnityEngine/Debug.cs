// Stand-in for Unity's Debug: each call prints one line to standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string line) { lock (typeof(Debug)) Console.Out.WriteLine(line); }

		public static void Log(object message) => Write(message == null ? "Null" : message.ToString());
		public static void LogWarning(object message) => Write("Warning: " + message);
		public static void LogError(object message) => Write("Error: " + message);
	}
}
