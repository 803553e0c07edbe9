namespace MelriRia {
	/// <summary>In ascending order: a higher tier compares greater.</summary>
	public enum eJackpotType {
		REGULAR,
		BRONZE,
		SILVER,
		GOLD
	}
}
