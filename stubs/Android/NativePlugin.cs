// Stand-in for the phone's Java plugin behind NativeManager (com.bingo.plugin.NativePlugin).
using System.Globalization;
using UnityEngine;

namespace Android
{
	public static class NativePlugin
	{
		public const string ClassName = "com.bingo.plugin.NativePlugin";

		// Installed with the Stubs assembly, as the plugin ships inside the app.
		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Install()
		{
			AndroidJava.Register(ClassName, Call);
		}

		public static object Call(string method, object[] args)
		{
			// The machine's culture, e.g. "ko-KR" gives locale "ko_KR" and language "ko".
			string culture = CultureInfo.CurrentCulture.Name == "" ? "en-US" : CultureInfo.CurrentCulture.Name;
			switch (method)
			{
				case "getLocale": return culture.Replace('-', '_');
				case "getLanguage": return culture.Split('-')[0];
				case "getDeviceUuid": return SystemInfo.deviceUniqueIdentifier;
				case "showToast": Debug.Log("Toast: " + args[0]); return null;
				case "initPurchase": return null;
				case "purchase": Store.Purchase((string)args[0], (string)args[1]); return null;
			}
			throw new System.MissingMethodException(ClassName, method);
		}

		// The Unity player's UnitySendMessage: the answer goes to the named GameObject.
		public static void UnitySendMessage(string objectName, string method, string arg)
		{
			GameObject.Find(objectName).SendMessage(method, arg);
		}
	}
}
