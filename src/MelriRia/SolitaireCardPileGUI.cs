using System.Collections.Generic;
using UnityEngine;

namespace MelriRia {
	/// <summary>A tableau pile: built down in alternate colours; only a king goes on an empty pile. Cards fan downwards.</summary>
	public class SolitaireCardPileGUI : MonoBehaviour, ICardPile {
		public float m_CardSpacing = 30f;

		private List<SolitaireCard> m_Cards = new List<SolitaireCard>();

		public void Reset() {
			m_Cards.Clear();
		}

		public bool IsBottomCard(SolitaireCard card) {
			return m_Cards.Count > 0 && m_Cards[0] == card;
		}

		public SolitaireCard GetTopCard() {
			return m_Cards.Count > 0 ? m_Cards[m_Cards.Count - 1] : null;
		}

		public eCardPileType GetPileType() {
			return eCardPileType.TABLEAU;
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
				return card.CardValue == eCardValue.KING;
			}
			return top.IsCardShown && top.IsRed != card.IsRed && top.CardValue == card.CardValue + 1;
		}

		public void SetCardPosition(SolitaireCardGUI solitaireCardGUI, bool isTween = false) {
			int index = m_Cards.Count;
			Vector3 target = transform.position + new Vector3(0f, -m_CardSpacing * index, -0.1f * (index + 1));
			if (isTween) {
				// In the parent's space, so the card lands right even if the card it lies on moves meanwhile.
				solitaireCardGUI.transform.localPositionTo(0.3f, solitaireCardGUI.transform.parent.InverseTransformPoint(target));
			} else {
				solitaireCardGUI.transform.position = target;
			}
		}
	}
}
