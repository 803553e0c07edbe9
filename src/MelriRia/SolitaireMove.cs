/*
 * Holds the data of one card move: the card, the pile it left and the pile it joined, all set by
 * the constructor. It also holds a flipped card and a parent transform, which stay null until
 * assigned through their properties. Every member is a plain read-write property over its field,
 * with no checks.
 */
using UnityEngine;

namespace MelriRia
{
    public class SolitaireMove
    {
        private SolitaireCard m_SolitaireCard;
        private SolitaireCard m_FlipedCard;
        private ICardPile m_FromPile;
        private ICardPile m_ToPile;
        private Transform m_Parent;

        public SolitaireMove(SolitaireCard i_SolitaireCard, ICardPile i_FromPile, ICardPile i_ToPile)
        {
            m_SolitaireCard = i_SolitaireCard;
            m_FromPile = i_FromPile;
            m_ToPile = i_ToPile;
        }

        public Transform Parent
        {
            get { return m_Parent; }
            set { m_Parent = value; }
        }

        public SolitaireCard FlipedCard
        {
            get { return m_FlipedCard; }
            set { m_FlipedCard = value; }
        }

        public ICardPile FromPile
        {
            get { return m_FromPile; }
            set { m_FromPile = value; }
        }

        public ICardPile ToPile
        {
            get { return m_ToPile; }
            set { m_ToPile = value; }
        }

        public SolitaireCard SolitaireCard
        {
            get { return m_SolitaireCard; }
            set { m_SolitaireCard = value; }
        }
    }
}
