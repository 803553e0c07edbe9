namespace MelriRia {
	/// <summary>A card's suit; each name's first letter names the suit in card names ("H7").</summary>
	public enum eCardSuit {
		CLUBS,
		DIAMONDS,
		HEARTS,
		SPADES
	}
}
