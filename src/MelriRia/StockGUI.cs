/*
 * Serves as the stock pile for the game and shows both the stock and its waste. Card order lives
 * in a Stock, while this class keeps a stack of waste card objects and counts used to stack cards
 * along z. Dealing pushes a card face up onto the waste, while undo and recycling pop waste cards
 * and lay them face down on the stock. Reset must run before a new deal because it replaces the
 * Stock and the waste stack.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelriRia
{
    public class StockGUI : MonoBehaviour, ICardPile
    {
        private Stock m_Stock;
        private Vector3 m_WastePosition;
        private Vector3 m_StockPosition;
        private int m_StockCount;
        private int m_WasteCount;
        private Stack<SolitaireCardGUI> m_WasteCards;
        /// <summary>
        /// Step between stacked cards: the n-th card sits n steps from its base, so the third waste
        /// card is 0.3 further along negative z than the waste position.
        /// </summary>
        private Vector3 m_CardOffset = new Vector3(0f, 0f, -0.1f);

        public void AttachCardToPile(SolitaireCard i_CardToAdd)
        {
            m_Stock.AddCardToStock(i_CardToAdd);
        }

        /// <summary>
        /// Takes the given card to be the waste top, since the popped object is not compared with
        /// it.
        /// </summary>
        public SolitaireCard DetachCardFromPile(SolitaireCard i_Card)
        {
            m_WasteCards.Pop();
            m_WasteCount--;
            return m_Stock.RemoveCardFromStock(i_Card);
        }

        public SolitaireCard GetTopCard()
        {
            if (m_WasteCards.Count > 0)
            {
                return m_WasteCards.Peek().SolitaireCard;
            }
            return null;
        }

        /// <summary>
        /// No card may ever be dropped onto the stock.
        /// </summary>
        public bool IsLegalMove(SolitaireCard i_Card)
        {
            return false;
        }

        public void SetCardPosition(SolitaireCardGUI solitaireCardGUI, bool isTween = false)
        {
            m_WasteCount++;
            m_WasteCards.Push(solitaireCardGUI);
            if (!solitaireCardGUI.SolitaireCard.IsCardShown)
            {
                solitaireCardGUI.FlipCard();
            }
            // The count rises before this line, so the first waste card already sits one step
            // (−0.1 z) from the waste position.
            Vector3 targetPosition = m_WastePosition + m_WasteCount * m_CardOffset;
            if (isTween)
            {
                // The card is kept inactive during the 0.2 s move and made active again when the
                // tween ends.
                solitaireCardGUI.setCardActive(false);
                solitaireCardGUI.transform.positionTo(0.2f, targetPosition, false)
                    .setOnCompleteHandler(t => solitaireCardGUI.setCardActive(true));
            }
            else
            {
                solitaireCardGUI.transform.position = targetPosition;
            }
            solitaireCardGUI.transform.SetParent(transform, true);
        }

        public void Reset()
        {
            m_Stock = new Stock();
            m_WasteCards = new Stack<SolitaireCardGUI>();
            // The waste sits 120 units to the left of the stock and 0.001 lower on z.
            m_WastePosition = transform.position - new Vector3(120f, 0f, 0.001f);
            m_StockPosition = Vector3.zero;
            m_CardOffset = new Vector3(0f, 0f, -0.1f);
            m_StockCount = 0;
            m_WasteCount = 0;
        }

        public eCardPileType GetPileType()
        {
            return eCardPileType.STOCK;
        }

        private void Awake()
        {
            m_Stock = new Stock();
            m_WasteCards = new Stack<SolitaireCardGUI>();
        }

        private void Start()
        {
            m_WastePosition = transform.position - new Vector3(120f, 0f, 0f);
        }

        public SolitaireCard GetNextCard()
        {
            return m_Stock.GetNextCard();
        }

        /// <summary>
        /// Recycles the whole waste by popping from the top and restacking each card face down on
        /// the stock. The stock count restarts at 0, so the card dealt first ends up with the
        /// highest count. The Stock cursor then returns to the first card.
        /// </summary>
        public void ResetDeckPosition()
        {
            m_WastePosition = transform.position - new Vector3(120f, 0f, 0.001f);
            m_WasteCount = 0;
            m_StockCount = 0;
            while (m_WasteCards.Count > 0)
            {
                SolitaireCardGUI cardGUI = m_WasteCards.Pop();
                cardGUI.FlipCard();
                PlaceCardToStock(cardGUI);
            }
            m_StockPosition = Vector3.zero;
            m_Stock.ResetDeck();
        }

        public void UndoMove()
        {
            if (m_WasteCards.Count > 0)
            {
                SolitaireCardGUI cardGUI = m_WasteCards.Pop();
                cardGUI.FlipCard();
                // Moves the Stock cursor back one, so the same card is dealt again next.
                m_Stock.DecreaseCardIndex();
                m_WasteCount--;
                PlaceCardToStock(cardGUI);
            }
        }

        public void PlaceCardToStock(SolitaireCardGUI solitaireCardGUI)
        {
            // Each placed card goes one step further along negative z than the card before it on
            // the stock.
            m_StockCount++;
            if (solitaireCardGUI.SolitaireCard.IsCardShown)
            {
                solitaireCardGUI.FlipCard();
            }
            m_StockPosition = transform.position + m_StockCount * m_CardOffset;
            solitaireCardGUI.transform.position = m_StockPosition;
            solitaireCardGUI.transform.SetParent(transform, true);
        }
    }
}
