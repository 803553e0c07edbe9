using System;
using UnityEngine;

namespace MelriRia {
	/// <summary>A card's object: named after the card ("Card_H7"), it shows the face or the back and can be tapped only face up and active.</summary>
	public class SolitaireCardGUI : MonoBehaviour {
		public tk2dSprite m_CardSprite;
		public tk2dUIItem m_CardButton;
		public string m_BackSpriteName = "CardBack";

		public event Action<SolitaireCard> onCardPressed;

		private SolitaireCard m_SolitaireCard;
		private bool m_isActive = true;

		public SolitaireCard SolitaireCard {
			get { return m_SolitaireCard; }
		}

		private void Awake() {
			m_CardButton.OnClick += onClick;
		}

		public void initCard(SolitaireCard card) {
			m_SolitaireCard = card;
			gameObject.name = "Card_" + card.Name;
			refresh();
		}

		/// <summary>Turns the card over.</summary>
		public void FlipCard() {
			m_SolitaireCard.IsCardShown = !m_SolitaireCard.IsCardShown;
			refresh();
		}

		public void setCardActive(bool status) {
			m_isActive = status;
			refresh();
		}

		private void refresh() {
			m_CardSprite.SetSprite(m_SolitaireCard.IsCardShown ? m_SolitaireCard.Name : m_BackSpriteName);
			m_CardButton.enabled = m_isActive && m_SolitaireCard.IsCardShown;
		}

		private void onClick() {
			if (onCardPressed != null) {
				onCardPressed(m_SolitaireCard);
			}
		}
	}
}
