namespace MelriRia {
	/// <summary>A solitaire pile: the stock (its top is the waste's), a foundation or a tableau pile.</summary>
	public interface ICardPile {
		SolitaireCard GetTopCard();
		eCardPileType GetPileType();
		/// <summary>Lays the card's object on the pile, before the card is attached to it.</summary>
		void SetCardPosition(SolitaireCardGUI solitaireCardGUI, bool isTween = false);
		void AttachCardToPile(SolitaireCard card);
		SolitaireCard DetachCardFromPile(SolitaireCard card);
		/// <summary>Whether the card (with any cards above it) may be put on the pile.</summary>
		bool IsLegalMove(SolitaireCard card);
	}
}
