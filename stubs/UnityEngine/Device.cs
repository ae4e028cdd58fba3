// Stand-in for Unity's device and platform info (Screen, SystemInfo, Security, RuntimePlatform, SystemLanguage)
// and the immediate-mode GUI (no-ops: nothing is drawn here).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Icelandic = 19, Indonesian, Italian, Japanese, Korean, Latvian,
		Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish,
		Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed, settable fields in this stub; Unity's Screen reports the real display
		/// size through read-only properties.
		/// </summary>
		public static int width = 720;
		public static int height = 1280;
	}

	public static class SystemInfo
	{
		static string id, idFolder;

		// A GUID kept in "device_id.txt" in the data folder: stable per folder.
		public static string deviceUniqueIdentifier
		{
			get
			{
				lock (typeof(SystemInfo))
				{
					string dir = Runtime.DataPath;
					if (id != null && idFolder == dir) return id;
					string file = Path.Combine(dir, "device_id.txt");
					if (File.Exists(file)) id = File.ReadAllText(file).Trim();
					else
					{
						id = Guid.NewGuid().ToString("N");
						Directory.CreateDirectory(dir);
						File.WriteAllText(file, id);
					}
					idFolder = dir;
					return id;
				}
			}
		}
	}

	public static class Security
	{
		public static bool PrefetchSocketPolicy(string ip, int atPort) => true;
	}

	public class GUIStyle { }

	public static class GUI
	{
		public static void DrawTexture(Rect position, Texture image) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
	}

	public static class GUILayout
	{
		public static void Label(string text) { }
		/// <summary>
		/// This always returns false in this stub, where Unity returns true on the frame the button
		/// is clicked.
		/// </summary>
		public static bool Button(string text) => false;
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
	}
}
