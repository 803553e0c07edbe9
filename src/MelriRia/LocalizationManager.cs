using UnityEngine;

namespace MelriRia {
	/// <summary>The game's languages: a language is supported when its texts file Localization/&lt;code&gt; exists.</summary>
	public class LocalizationManager {
		static LocalizationManager manager;

		public static LocalizationManager sharedManager {
			get {
				if (manager == null) {
					manager = new LocalizationManager();
				}
				return manager;
			}
		}

		public string LoadedLanguage { get; private set; }

		public string GetSystemLanguageEnglishName() {
			return Application.systemLanguage.ToString();
		}

		public bool IsLanguageSupported(string code) {
			return Resources.Load<TextAsset>("Localization/" + code) != null;
		}

		public void ChangeLanguage(string code) {
			LoadedLanguage = code;
		}
	}
}
