// Stand-in for Unity's Application: an Android phone; scene loads go through Runtime.
using System;
using System.Globalization;

namespace UnityEngine
{
	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		// The app's files folder inside the data folder, as on the phone, where PlayerPrefs and the device id are elsewhere.
		public static string persistentDataPath { get { return System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Runtime.DataPath, "files")).FullName; } }
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isWebPlayer { get { return false; } }
		public static bool isMobilePlatform { get { return true; } }
		public static SystemLanguage systemLanguage
		{
			get
			{
				SystemLanguage lang;
				try { return Enum.TryParse(new CultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName).EnglishName, out lang) ? lang : SystemLanguage.English; }
				catch (CultureNotFoundException) { return SystemLanguage.English; }
			}
		}

		// The level is loaded at the start of the next frame.
		public static void LoadLevel(string name) { LoadLevelAsync(name); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation { mScene = name };
			Runtime.sLoads.Add(op);
			return op;
		}

		public static void Quit() { Runtime.QuitRequested = true; }
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		public static void ExternalCall(string functionName, params object[] args)
		{
			Debug.Log("ExternalCall: " + functionName + "(" + string.Join(", ", args) + ")");
		}
	}
}
