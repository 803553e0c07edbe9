using System.Collections.Generic;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// The game's texts in each supported language. A language is supported when its file Localization/&lt;code&gt;
	/// exists in Resources: one "key&lt;TAB&gt;text" a line, "\n" in a text for a line break. English is loaded
	/// first; ResourceManager switches to the device language.
	/// </summary>
	public class LocalizationManager {
		public const string DEFAULT_LANGUAGE = "en";
		const string FOLDER = "Localization/";

		static LocalizationManager manager;

		public static LocalizationManager sharedManager {
			get {
				if (manager == null) {
					manager = new LocalizationManager();
				}
				return manager;
			}
		}

		// Texts by language code; null for a language without a file.
		private readonly Dictionary<string, Dictionary<string, string>> languages = new Dictionary<string, Dictionary<string, string>>();
		private Dictionary<string, string> loadedTexts;

		LocalizationManager() {
			ChangeLanguage(DEFAULT_LANGUAGE);
		}

		public string LoadedLanguage { get; private set; }

		public string GetSystemLanguageEnglishName() {
			return Application.systemLanguage.ToString();
		}

		public bool IsLanguageSupported(string code) {
			return getTexts(code) != null;
		}

		public void ChangeLanguage(string code) {
			loadedTexts = getTexts(code) ?? getTexts(DEFAULT_LANGUAGE);
			LoadedLanguage = code;
		}

		/// <summary>The text of the key in the loaded language, else in English, else null.</summary>
		public string GetTextValue(string key) {
			string text;
			if (loadedTexts.TryGetValue(key, out text) || getTexts(DEFAULT_LANGUAGE).TryGetValue(key, out text))
				return text;
			return null;
		}

		private Dictionary<string, string> getTexts(string code) {
			Dictionary<string, string> texts;
			if (languages.TryGetValue(code, out texts))
				return texts;
			TextAsset file = Resources.Load<TextAsset>(FOLDER + code);
			if (file != null) {
				texts = new Dictionary<string, string>();
				foreach (string line in file.text.Split('\n')) {
					int tab = line.IndexOf('\t');
					if (tab > 0)
						texts[line.Substring(0, tab)] = line.Substring(tab + 1).TrimEnd('\r').Replace("\\n", "\n");
				}
			}
			languages[code] = texts;
			return texts;
		}
	}
}
