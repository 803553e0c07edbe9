using System.Collections.Generic;
using UnityEngine;

namespace MelriRia {
	/// <summary>A pile laid out on the table, its cards one above the other, each spacing lower than the one below.</summary>
	public abstract class CardPileGUI : MonoBehaviour, ICardPile {
		protected List<SolitaireCard> m_Cards = new List<SolitaireCard>();

		protected virtual float spacing {
			get { return 0f; }
		}

		public void Reset() {
			m_Cards.Clear();
		}

		public SolitaireCard GetTopCard() {
			return m_Cards.Count > 0 ? m_Cards[m_Cards.Count - 1] : null;
		}

		public abstract eCardPileType GetPileType();

		public abstract bool IsLegalMove(SolitaireCard card);

		public void AttachCardToPile(SolitaireCard card) {
			m_Cards.Add(card);
		}

		public SolitaireCard DetachCardFromPile(SolitaireCard card) {
			m_Cards.Remove(card);
			return card;
		}

		public void SetCardPosition(SolitaireCardGUI solitaireCardGUI, bool isTween = false) {
			int index = m_Cards.Count;
			Vector3 target = transform.position + new Vector3(0f, -spacing * index, -0.1f * (index + 1));
			if (isTween) {
				// In the parent's space, so the card lands right even if the card it lies on moves meanwhile.
				solitaireCardGUI.transform.localPositionTo(0.3f, solitaireCardGUI.transform.parent.InverseTransformPoint(target));
			} else {
				solitaireCardGUI.transform.position = target;
			}
		}
	}
}
