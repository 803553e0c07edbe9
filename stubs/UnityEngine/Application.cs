// Stand-ins for Unity's Application and SystemInfo. The device language is a setting: GAME_DEVICE_LANGUAGE at start
// (default English), and the host or a test may change it while the game runs.
using System;

namespace UnityEngine {

	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }

	public enum RuntimePlatform { Android, IPhonePlayer, LinuxPlayer }

	public static class Application {
		static SystemLanguage? language;

		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static SystemLanguage systemLanguage {
			get {
				if (language == null) {
					SystemLanguage l;
					language = Enum.TryParse(Environment.GetEnvironmentVariable("GAME_DEVICE_LANGUAGE") ?? "English", true, out l) ? l : SystemLanguage.English;
				}
				return language.Value;
			}
			set { language = value; }
		}

		/// <summary>Scenes are not written: what a scene held, a prefab of the same name holds.</summary>
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) {
			var prefab = Resources.Load<GameObject>(levelName);
			if (prefab != null) Object.Instantiate(prefab);
			return new AsyncOperation();
		}

		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class SystemInfo {
		public static string deviceUniqueIdentifier { get { return Environment.GetEnvironmentVariable("GAME_DEVICE_ID") ?? "stand-in-device"; } }
		public static string deviceModel { get { return "stand-in"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}
}
