/*
 * Drives the visual side of a solitaire game: it keeps one card object per game card in a
 * dictionary, and the other methods create, flip, move, shake and remove those objects through it
 * while playing matching sounds. A face-up card placed on a non-stock pile is parented to the card
 * below it, and stock and waste placement goes to the stock view. One shared busy flag lets only
 * one shake or hint animation run at a time. A reset destroys every card object and resets each
 * pile view before a new deal, and a win slides the table away before showing the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MelriRia
{
    public class SolitaireDisplayer : MonoBehaviour
    {
        public tk2dUIItem m_MoreGamesButton;
        public tk2dUIItem m_NewGameButton;
        public tk2dUIItem m_HintButton;
        public tk2dUIItem m_UndoButton;
        public tk2dUIItem m_DeckButton;
        public GameObject m_Footer;
        public GameObject m_Table;
        public GameObject m_FoundationPilesGameObject;
        public GameObject m_ScoreGameObject;
        public GameObject m_SolitaireCard;
        public tk2dSprite m_hintAnimation;
        public SolitaireCardPileGUI[] m_SolitaireCardPileGUI;
        public StockGUI m_StockGUI;
        public AudioClip m_wrongMoveSound;
        public AudioClip m_startGameSound;
        public AudioClip m_cardTapSound;
        public AudioClip m_hintSound;
        public AudioClip m_stockSound;
        public AudioClip m_cardAnimationSound;

        /// <summary>
        /// Game logic on the same object, asked for a possible move when a hint is requested.
        /// </summary>
        private Solitaire m_Solitaire;
        private ITextComponent m_ScoreText;
        /// <summary>
        /// Maps each game card to its on-screen object. Lookups throw for a card not made through
        /// createSolitaireGameObject, so cards must be created before any other call names them.
        /// </summary>
        private Dictionary<SolitaireCard, SolitaireCardGUI> m_CardGUIs;
        /// <summary>
        /// Saved in Awake so a reset can return the table after the win slide has moved it.
        /// </summary>
        private Vector3 m_TableStartPosition;
        /// <summary>
        /// Shared by the undo shake, the card shake and the hint. While it is set, new requests for
        /// any of them are dropped rather than queued.
        /// </summary>
        private bool m_isAnimating;

        private void Awake()
        {
            m_TableStartPosition = m_Table.transform.position;
            // The score text is fetched by interface type, so any component implementing it can
            // serve.
            m_ScoreText = (ITextComponent)m_ScoreGameObject.GetComponent(typeof(ITextComponent));
            m_CardGUIs = new Dictionary<SolitaireCard, SolitaireCardGUI>();
            m_Solitaire = GetComponent<Solitaire>();
            SetScoreText("SCORE_INITIAL_TEXT");
            m_HintButton.OnClick += onHintPressed;
        }

        public void FlipCardAndSetActive(SolitaireCard i_solitaireCard, bool i_status)
        {
            m_CardGUIs[i_solitaireCard].FlipCard();
            m_CardGUIs[i_solitaireCard].setCardActive(i_status);
        }

        /// <summary>
        /// Dictionary.Add throws if the same card is added twice, so each card can be created only
        /// once per deal.
        /// </summary>
        public SolitaireCardGUI createSolitaireGameObject(SolitaireCard i_Card)
        {
            GameObject cardObject = Instantiate<GameObject>(m_SolitaireCard);
            SolitaireCardGUI cardGUI = cardObject.GetComponent<SolitaireCardGUI>();
            cardGUI.initCard(i_Card);
            m_CardGUIs.Add(i_Card, cardGUI);
            return cardGUI;
        }

        public void PlaceCardOnTopPile(SolitaireCard solitaireCard, ICardPile i_CardPile, bool isTween)
        {
            // No sound plays at all when the animation clip is unset. Otherwise a tweened move
            // plays the animation sound and a direct move plays the tap sound, each with its own
            // key and a 0.3 s or 0.2 s interval.
            if (m_cardAnimationSound != null)
            {
                if (isTween)
                {
                    SoundManager.sharedManager().playEffectAndBlockForInterval(m_cardAnimationSound, "CARD_ANIMATION_SOUND", 0.3f);
                }
                else
                {
                    SoundManager.sharedManager().playEffectAndBlockForInterval(m_cardTapSound, "CARD_TAP_SOUND", 0.2f);
                }
            }
            SolitaireCardGUI cardGUI = m_CardGUIs[solitaireCard];
            SolitaireCard topCard = i_CardPile.GetTopCard();
            // A face-up top card outside the stock becomes the parent, so the new card moves with
            // it. An empty pile, a face-down top card or the stock parents the card to this object
            // instead.
            if (topCard != null && topCard.IsCardShown && i_CardPile.GetPileType() != eCardPileType.STOCK)
            {
                cardGUI.transform.SetParent(m_CardGUIs[topCard].transform, true);
            }
            else
            {
                cardGUI.transform.SetParent(transform, true);
            }
            // SetParent keeps the world position, so the pile alone decides where the card lands,
            // with or without a tween.
            i_CardPile.SetCardPosition(cardGUI, isTween);
        }

        public void UndoStockMove()
        {
            m_StockGUI.UndoMove();
        }

        public void PlaceCardToStock(SolitaireCard solitaireCard)
        {
            m_StockGUI.PlaceCardToStock(m_CardGUIs[solitaireCard]);
        }

        public void FlipCard(SolitaireCard solitaireCard)
        {
            m_CardGUIs[solitaireCard].FlipCard();
        }

        /// <summary>
        /// Deals a card onto the waste instantly, without a tween.
        /// </summary>
        public void SetCardWastePosition(SolitaireCard nextCard)
        {
            SoundManager.sharedManager().playEffect(m_stockSound);
            m_StockGUI.SetCardPosition(m_CardGUIs[nextCard], false);
        }

        public void SetScoreText(string i_text)
        {
            m_ScoreText.text = i_text;
        }

        /// <summary>
        /// Ignored while any shake or hint is running. The completion handler clears the flag when
        /// the one-second shake ends.
        /// </summary>
        public void ShakeUndoButton()
        {
            if (!m_isAnimating)
            {
                m_isAnimating = true;
                m_UndoButton.gameObject.transform.shake(1f, new Vector3(0f, 0f, 0.5f), GoShakeType.Eulers, 1, false)
                    .setOnCompleteHandler(t => m_isAnimating = false);
            }
        }

        /// <summary>
        /// The wrong-move sound plays only when a shake actually starts, not when a request is
        /// dropped.
        /// </summary>
        public void ShakeCard(SolitaireCard i_solitaireCard)
        {
            if (!m_isAnimating)
            {
                m_isAnimating = true;
                SoundManager.sharedManager().playEffect(m_wrongMoveSound);
                m_CardGUIs[i_solitaireCard].transform.shake(0.7f, new Vector3(0f, 0f, 1f), GoShakeType.Eulers, 1, false)
                    .setOnCompleteHandler(t => m_isAnimating = false);
            }
        }

        /// <summary>
        /// Card objects are destroyed first, then the table slides 800 units up over half a second.
        /// The popup is created only when that slide ends, with moves passed to it as its score.
        /// </summary>
        public void WinAnimation(int moves, Action onComplete)
        {
            deleteAllCards();
            m_Table.transform.positionTo(0.5f, m_TableStartPosition + new Vector3(0f, 800f, 0f), false)
                .setOnCompleteHandler(t => SolitaireWinPopUp.Create(moves, onComplete));
            m_Footer.SetActive(false);
        }

        /// <summary>
        /// Hints at the first card, in dictionary order, for which the game finds a move. Face-down
        /// cards, stock cards other than the top one, foundation aces and twos, and foundation
        /// cards not on top are skipped. If no move is found, nothing is shown.
        /// </summary>
        public void onHintPressed()
        {
            foreach (SolitaireCard card in m_CardGUIs.Keys)
            {
                if (!card.IsCardShown)
                {
                    continue;
                }
                if (card.CardPile.GetPileType() == eCardPileType.STOCK && !card.Equals(card.CardPile.GetTopCard()))
                {
                    continue;
                }
                if (card.CardPile.GetPileType() == eCardPileType.FOUNDATION && (card.CardValue == eCardValue.ACE || card.CardValue == eCardValue.TWO))
                {
                    continue;
                }
                if (card.CardPile.GetPileType() == eCardPileType.FOUNDATION && !card.Equals(card.CardPile.GetTopCard()))
                {
                    continue;
                }
                ICardPile nextMove = m_Solitaire.FindNextMove(card);
                if (nextMove != null)
                {
                    // Returns even if AnimateHint drops the request because another animation is
                    // running.
                    AnimateHint(m_CardGUIs[card].transform.position);
                    return;
                }
            }
        }

        /// <summary>
        /// Card objects go first, then the foundation, tableau and stock views are reset and the
        /// table is put back. The second Clear leaves the dictionary empty either way.
        /// </summary>
        public void resetGame()
        {
            SetScoreText("SCORE_INITIAL_TEXT");
            deleteAllCards();
            foreach (FoundationGUI foundation in m_FoundationPilesGameObject.GetComponentsInChildren<FoundationGUI>())
            {
                foundation.Reset();
            }
            for (int i = 0; i < m_SolitaireCardPileGUI.Length; i++)
            {
                m_SolitaireCardPileGUI[i].Reset();
            }
            m_Footer.SetActive(true);
            m_Table.transform.position = m_TableStartPosition;
            m_StockGUI.Reset();
            m_CardGUIs.Clear();
            SoundManager.sharedManager().playEffect(m_startGameSound);
        }

        /// <summary>
        /// Makes the hint sprite fully opaque, places it over the card and fades it to transparent
        /// over one second. The sprite is hidden and the busy flag released when the fade ends.
        /// </summary>
        private void AnimateHint(Vector3 position)
        {
            if (!m_isAnimating)
            {
                m_isAnimating = true;
                m_hintAnimation.color = new Color(m_hintAnimation.color.r, m_hintAnimation.color.g, m_hintAnimation.color.b, 1f);
                m_hintAnimation.gameObject.SetActive(true);
                // The small z step puts the hint just in front of the card so it is drawn over it.
                m_hintAnimation.gameObject.transform.position = position - new Vector3(0f, 0f, 0.0001f);
                GoTween fadeTween = GoKitExtensions.Fade(m_hintAnimation, 1f, 0f);
                fadeTween.easeType = GoEaseType.Linear;
                GoTweenConfig config = new GoTweenConfig();
                GoTween holdTween = new GoTween(m_hintAnimation, 1f, config, null);
                Go.addTween(holdTween);
                Go.addTween(fadeTween);
                SoundManager.sharedManager().playEffect(m_hintSound);
                fadeTween.setOnCompleteHandler(tween2 =>
                {
                    m_hintAnimation.gameObject.SetActive(false);
                    m_isAnimating = false;
                });
            }
        }

        public void SetAllCardActive(bool status)
        {
            foreach (SolitaireCard card in m_CardGUIs.Keys)
            {
                m_CardGUIs[card].setCardActive(status);
            }
        }

        /// <summary>
        /// Destroying objects while iterating Keys does not change the dictionary, which is only
        /// cleared after the loop.
        /// </summary>
        private void deleteAllCards()
        {
            foreach (SolitaireCard card in m_CardGUIs.Keys)
            {
                SolitaireCardGUI cardGUI = m_CardGUIs[card];
                Destroy(cardGUI.gameObject);
            }
            m_CardGUIs.Clear();
        }
    }
}
