// Stand-in for Unity's PlayerPrefs: kept in a JSON file in the folder GAME_PREFS_DIR names (default: a folder in the
// user's local application data). Save writes the file; the loop's Reset reads it again.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine {

	public static class PlayerPrefs {
		static Dictionary<string, object> values;

		static string FilePath {
			get {
				string dir = Environment.GetEnvironmentVariable("GAME_PREFS_DIR")
					?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "slot-game");
				return Path.Combine(dir, "playerprefs.json");
			}
		}

		static Dictionary<string, object> Values {
			get {
				if (values == null) Reload();
				return values;
			}
		}

		internal static void Reload() {
			values = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			var raw = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath));
			foreach (var kv in raw) values[kv.Key] = kv.Value is long l ? (int)l : kv.Value is double d ? (float)d : kv.Value;
		}

		/// <summary>
		/// Nothing else here writes the file, so values set but not saved are lost at the next
		/// Reload. Unity also writes its preferences when the application quits.
		/// </summary>
		public static void Save() {
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { object v; return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { object v; return Values.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
	}
}
