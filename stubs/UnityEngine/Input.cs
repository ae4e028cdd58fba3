// Stand-in for Unity's Input and KeyCode: the host delivers a key that is down for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

		// The key counts as down (GetKey, GetKeyDown) until the end of the next frame.
		public static void Press(KeyCode key) { lock (pressed) pressed.Add(key); }

		// Runtime.Frame calls this at the end of each frame.
		public static void EndFrame()
		{
			lock (pressed) pressed.Clear();
		}

		public static bool GetKey(KeyCode key) { lock (pressed) return pressed.Contains(key); }
		public static bool GetKeyDown(KeyCode key) => GetKey(key);
		public static bool GetMouseButtonDown(int button) => false;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Home = 278, End, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2
	}
}
