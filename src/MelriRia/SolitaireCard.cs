namespace MelriRia {
	/// <summary>A playing card of the solitaire game: suit, rank, face and the pile it is on.</summary>
	public class SolitaireCard {
		public SolitaireCard(eCardSuit suit, eCardValue value) {
			Suit = suit;
			CardValue = value;
		}

		public eCardSuit Suit { get; private set; }
		public eCardValue CardValue { get; private set; }
		/// <summary>Face up.</summary>
		public bool IsCardShown { get; set; }
		public ICardPile CardPile { get; set; }

		public bool IsRed {
			get { return Suit == eCardSuit.HEARTS || Suit == eCardSuit.DIAMONDS; }
		}

		/// <summary>Suit letter and rank, e.g. "H7", "SK", "D10", "CA".</summary>
		public string Name {
			get {
				string rank = CardValue == eCardValue.ACE || CardValue > eCardValue.TEN ? CardValue.ToString().Substring(0, 1) : ((int)CardValue).ToString();
				return Suit.ToString().Substring(0, 1) + rank;
			}
		}
	}
}
