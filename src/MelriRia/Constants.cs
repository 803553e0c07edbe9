namespace MelriRia {
	/// <summary>Fixed keys and texts of the flying-sack screen.</summary>
	public static class Constants {
		/// <summary>Preference key: whether the flying-sack instructions still show.</summary>
		public const string show_instructions_freegame_key = "show_instructions_freegame";
		public const string no_instructions_please = "no_instructions_please";

		public static class CurrencyString {
			public const string Symbol = "$";
		}
	}
}
