// Stand-in for Unity's PlayerPrefs: kept in "playerprefs.json" in the data folder (Runtime.DataPath), beside the app's files.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// Each value is stored as text with a type prefix: "i:" or "s:".
		static Dictionary<string, string> values;
		static string loadedFrom;

		static Dictionary<string, string> Values
		{
			get
			{
				string dir = Runtime.DataPath;
				if (values == null || loadedFrom != dir)
				{
					string file = Path.Combine(dir, "playerprefs.json");
					values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
					loadedFrom = dir;
				}
				return values;
			}
		}

		static string Get(string key, string type)
		{
			lock (typeof(PlayerPrefs))
				return Values.TryGetValue(key, out string v) && v.StartsWith(type) ? v.Substring(2) : null;
		}

		static void Set(string key, string value)
		{
			// Every change is written to the file at once, whereas Unity writes preferences to
			// disk on Save or when the application quits.
			lock (typeof(PlayerPrefs)) { Values[key] = value; Save(); }
		}

		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, "i:"); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") => Get(key, "s:") ?? defaultValue;
		public static void SetInt(string key, int value) => Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture));
		public static void SetString(string key, string value) => Set(key, "s:" + value);
		public static bool HasKey(string key) { lock (typeof(PlayerPrefs)) return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { lock (typeof(PlayerPrefs)) { if (Values.Remove(key)) Save(); } }
		public static void DeleteAll() { lock (typeof(PlayerPrefs)) { Values.Clear(); Save(); } }

		public static void Save()
		{
			lock (typeof(PlayerPrefs))
			{
				string dir = Runtime.DataPath;
				Directory.CreateDirectory(dir);
				File.WriteAllText(Path.Combine(dir, "playerprefs.json"), JsonSerializer.Serialize(Values));
			}
		}
	}
}
