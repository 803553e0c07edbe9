namespace MelriRia {
	/// <summary>Which way the lobby's pages slide.</summary>
	public enum SwipeDirection {
		None,
		Left,
		Right
	}
}
