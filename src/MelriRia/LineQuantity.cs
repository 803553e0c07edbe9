namespace MelriRia {
	/// <summary>Each value is its number of lines.</summary>
	public enum LineQuantity {
		ONE = 1,
		FIVE = 5,
		TEN = 10,
		TWENTY = 20,
		TWENTY_FIVE = 25
	}
}
