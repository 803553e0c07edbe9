using System.Collections.Generic;
using UnityEngine;

namespace MelriRia {
	/// <summary>A foundation: one suit, built up one card at a time from the ace to the king.</summary>
	public class FoundationGUI : MonoBehaviour, ICardPile {
		private List<SolitaireCard> m_Cards = new List<SolitaireCard>();

		public bool IsComplete {
			get { return GetTopCard() != null && GetTopCard().CardValue == eCardValue.KING; }
		}

		public void Reset() {
			m_Cards.Clear();
		}

		public SolitaireCard GetTopCard() {
			return m_Cards.Count > 0 ? m_Cards[m_Cards.Count - 1] : null;
		}

		public eCardPileType GetPileType() {
			return eCardPileType.FOUNDATION;
		}

		public void AttachCardToPile(SolitaireCard card) {
			m_Cards.Add(card);
		}

		public SolitaireCard DetachCardFromPile(SolitaireCard card) {
			m_Cards.Remove(card);
			return card;
		}

		public bool IsLegalMove(SolitaireCard card) {
			SolitaireCard top = GetTopCard();
			if (top == null) {
				return card.CardValue == eCardValue.ACE;
			}
			return top.Suit == card.Suit && card.CardValue == top.CardValue + 1;
		}

		public void SetCardPosition(SolitaireCardGUI solitaireCardGUI, bool isTween = false) {
			Vector3 target = transform.position + new Vector3(0f, 0f, -0.1f * (m_Cards.Count + 1));
			if (isTween) {
				// In the parent's space, so the card lands right even if the card it lies on moves meanwhile.
				solitaireCardGUI.transform.localPositionTo(0.3f, solitaireCardGUI.transform.parent.InverseTransformPoint(target));
			} else {
				solitaireCardGUI.transform.position = target;
			}
		}
	}
}
