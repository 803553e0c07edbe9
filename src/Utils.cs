/// <summary>The game's shared helpers.</summary>
public static class Utils {
	/// <summary>English texts of the spin button's labels; they are localisation keys and switch labels (SpinButton.SetButtonText).</summary>
	public static class LocalisedStrings {
		// The stop state's label: shown while auto-spin runs and while the reels can be stopped.
		public const string COLLECT = "STOP";
		public const string AUTO = "AUTO";
		public const string SPIN = "SPIN";
	}
}
