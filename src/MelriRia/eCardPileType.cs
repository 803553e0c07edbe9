namespace MelriRia {
	/// <summary>The kinds of solitaire pile: the stock (with its waste), a foundation, a tableau pile.</summary>
	public enum eCardPileType {
		STOCK,
		FOUNDATION,
		TABLEAU
	}
}
