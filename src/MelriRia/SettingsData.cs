namespace MelriRia {
	/// <summary>The player's settings kept in the preferences (and backed up with them).</summary>
	public static class SettingsData {
		/// <summary>1 when the game's sound is off.</summary>
		public const string MUTE_SETTING_TAG = "MuteSetting";

		public static bool isMuted {
			get { return PlayerPreferencesWriter.GetInt(MUTE_SETTING_TAG) == 1; }
			set {
				PlayerPreferencesWriter.SetInt(MUTE_SETTING_TAG, value ? 1 : 0);
				PlayerPreferencesWriter.Save();
			}
		}
	}
}
