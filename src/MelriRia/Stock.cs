/*
 * Keeps the stock as one list with a cursor: cards before the cursor have been dealt, and the card
 * at the cursor is dealt next. Adding inserts at the cursor and steps past it, so cards added in a
 * row keep their order but count as dealt until ResetDeck moves the cursor back to 0.
 */
using System.Collections.Generic;

namespace MelriRia
{
    public class Stock
    {
        private List<SolitaireCard> m_Cards;
        private int m_CurrentIndex;

        public Stock()
        {
            m_Cards = new List<SolitaireCard>();
            m_CurrentIndex = 0;
        }

        public void AddCardToStock(SolitaireCard i_CardToAdd)
        {
            m_Cards.Insert(m_CurrentIndex, i_CardToAdd);
            m_CurrentIndex++;
        }

        public SolitaireCard GetNextCard()
        {
            SolitaireCard nextCard = null;
            // Returns null once every card up to the end has been dealt.
            if (m_Cards.Count > m_CurrentIndex)
            {
                nextCard = m_Cards[m_CurrentIndex];
                m_CurrentIndex++;
            }
            return nextCard;
        }

        /// <summary>
        /// Decrements the cursor whether or not the card was found, which keeps it right only for a
        /// card before the cursor. For example, with 3 cards and the cursor at 2, removing the
        /// second card leaves 2 cards and a cursor of 1, so the old third card is next.
        /// </summary>
        public SolitaireCard RemoveCardFromStock(SolitaireCard i_Card)
        {
            m_Cards.Remove(i_Card);
            m_CurrentIndex--;
            return i_Card;
        }

        public void ResetDeck()
        {
            m_CurrentIndex = 0;
        }

        public void DecreaseCardIndex()
        {
            if (m_CurrentIndex > 0)
            {
                m_CurrentIndex--;
            }
        }
    }
}
