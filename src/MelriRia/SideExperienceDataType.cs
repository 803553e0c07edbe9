namespace MelriRia {
	/// <summary>The kind of side data; the names of the ones with odds are also their names in the odds reply.</summary>
	public enum SideExperienceDataType {
		COIN_RAIN,
		BURSTING_MACHINE,
		CASCADE_MACHINE,
		SCATTER_CHANGE_REEL_EXPERIENCE,
		PUZZLE,
		WILD_DRAGON,
		SYMBOL_SIDE_BAR,
		EXPANDED_WILD,
		WILD_MULTIPLIER,
		MATCH_ANY
	}
}
