namespace MelriRia {
	/// <summary>A tableau pile: built down in alternate colours; only a king goes on an empty pile. Cards fan downwards.</summary>
	public class SolitaireCardPileGUI : CardPileGUI {
		public float m_CardSpacing = 30f;

		protected override float spacing {
			get { return m_CardSpacing; }
		}

		public bool IsBottomCard(SolitaireCard card) {
			return m_Cards.Count > 0 && m_Cards[0] == card;
		}

		public override eCardPileType GetPileType() {
			return eCardPileType.TABLEAU;
		}

		public override bool IsLegalMove(SolitaireCard card) {
			SolitaireCard top = GetTopCard();
			if (top == null) {
				return card.CardValue == eCardValue.KING;
			}
			return top.IsCardShown && top.IsRed != card.IsRed && top.CardValue == card.CardValue + 1;
		}
	}
}
