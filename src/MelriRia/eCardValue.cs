namespace MelriRia {
	/// <summary>A card's rank; the number is its place in a foundation (ace 1 to king 13).</summary>
	public enum eCardValue {
		ACE = 1,
		TWO,
		THREE,
		FOUR,
		FIVE,
		SIX,
		SEVEN,
		EIGHT,
		NINE,
		TEN,
		JACK,
		QUEEN,
		KING
	}
}
