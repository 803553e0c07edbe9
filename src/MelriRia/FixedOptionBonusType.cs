namespace MelriRia {
	/// <summary>Which fixed set of scores a fixed-option bonus draws from.</summary>
	public enum FixedOptionBonusType {
		SMALL,
		MEDIUM,
		LARGE
	}
}
