namespace MelriRia {
	/// <summary>A foundation: one suit, built up one card at a time from the ace to the king.</summary>
	public class FoundationGUI : CardPileGUI {
		public bool IsComplete {
			get { return GetTopCard() != null && GetTopCard().CardValue == eCardValue.KING; }
		}

		public override eCardPileType GetPileType() {
			return eCardPileType.FOUNDATION;
		}

		public override bool IsLegalMove(SolitaireCard card) {
			SolitaireCard top = GetTopCard();
			if (top == null) {
				return card.CardValue == eCardValue.ACE;
			}
			return top.Suit == card.Suit && card.CardValue == top.CardValue + 1;
		}
	}
}
