/// <summary>Localisation keys of the machine screen's buttons: their English labels.</summary>
public static class LocalisationTools {
	/// <summary>
	/// Keys for the machine screen's button labels: the spin and stop keys reuse the shared
	/// localised strings, with the stop button using the collect key, and the other buttons use
	/// their own English text.
	/// </summary>
	public const string KEY_SPIN_BUTTON = Utils.LocalisedStrings.SPIN;
	public const string KEY_STOP_SPINNING_BUTTON = Utils.LocalisedStrings.COLLECT;
	public const string KEY_STORE_BUTTON = "STORE";
	public const string KEY_SPIN_SETTINGS_BUTTON = "SETTINGS";
	public const string KEY_MORE_GAMES_BUTTON = "MORE GAMES";
	public const string KEY_BET_DOWN_BUTTON = "BET DOWN";
	public const string KEY_BET_UP_BUTTON = "BET UP";
	public const string KEY_MAX_BET_BUTTON = "MAX BET";
	public const string KEY_PAY_TABLE = "PAY TABLE";
}
