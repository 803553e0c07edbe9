using System;
using System.Collections.Generic;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// The solitaire stage's game: Klondike, drawing one card at a time from the stock, with no limit on turning the
	/// waste over. A tapped card goes to the first pile it may legally go to (a foundation first), else it shakes.
	/// The score is the number of moves made (card moves, draws and turns of the waste); an undo takes its move back.
	/// With all 52 cards on the foundations the game is won: the displayer's win animation and popup, which deals again.
	/// </summary>
	[RequireComponent(typeof(SolitaireDisplayer))]
	public class Solitaire : AbstractStage {
		private SolitaireDisplayer m_Displayer;
		private FoundationGUI[] m_Foundations;
		private Stack<SolitaireMove> m_Moves = new Stack<SolitaireMove>();

		/// <summary>The game pays and charges nothing, so it keeps no player.</summary>
		public override void setPlayer(Player player) {
		}

		public override string getStageName() {
			return GetComponent<SolitaireStageSettings>().Tag;
		}

		private void Awake() {
			m_Displayer = GetComponent<SolitaireDisplayer>();
			m_Foundations = m_Displayer.m_FoundationPilesGameObject.GetComponentsInChildren<FoundationGUI>();
		}

		private void Start() {
			LoadingManager.sharedManager().setResourceRequestTag(getStageName());
			AdManager.instance.endTransition();
			m_Displayer.m_DeckButton.OnClick += drawCard;
			m_Displayer.m_UndoButton.OnClick += undo;
			m_Displayer.m_NewGameButton.OnClick += NewGame;
			m_Displayer.m_MoreGamesButton.OnClick += exitStage;
			NewGame();
		}

		public void NewGame() {
			List<SolitaireCard> deck = new List<SolitaireCard>();
			foreach (eCardSuit suit in Enum.GetValues(typeof(eCardSuit))) {
				foreach (eCardValue value in Enum.GetValues(typeof(eCardValue))) {
					deck.Add(new SolitaireCard(suit, value));
				}
			}
			for (int i = deck.Count - 1; i > 0; i--) {
				int j = UnityEngine.Random.Range(0, i + 1);
				SolitaireCard card = deck[i];
				deck[i] = deck[j];
				deck[j] = card;
			}
			Deal(deck);
		}

		/// <summary>Clears the table and deals the deck in order: row by row onto the seven tableau piles (one to seven cards, the last of each face up), the rest to the stock.</summary>
		public void Deal(List<SolitaireCard> deck) {
			m_Displayer.resetGame();
			m_Moves.Clear();
			SolitaireCardPileGUI[] piles = m_Displayer.m_SolitaireCardPileGUI;
			StockGUI stock = m_Displayer.m_StockGUI;
			int next = 0;
			for (int row = 0; row < piles.Length; row++) {
				for (int i = row; i < piles.Length; i++) {
					SolitaireCard card = createCard(deck[next++]);
					putCards(new List<SolitaireCard> { card }, piles[i], false);
					if (i == row) {
						m_Displayer.FlipCard(card);
					}
				}
			}
			for (; next < deck.Count; next++) {
				SolitaireCard card = createCard(deck[next]);
				stock.AttachCardToPile(card);
				card.CardPile = stock;
				m_Displayer.PlaceCardToStock(card);
			}
			// Attaching leaves the stock's draw index past its cards: rewind it.
			stock.ResetDeckPosition();
		}

		/// <summary>
		/// The first pile the card can go to, or null. Only a face-up card moves, and from the waste or a foundation only
		/// the top one. A top card tries the foundations first (not from one foundation to another); any face-up tableau
		/// card, with the cards above it, tries the other tableau piles. A king at the bottom of a pile is not moved to an
		/// empty pile, which would change nothing.
		/// </summary>
		public ICardPile FindNextMove(SolitaireCard card) {
			ICardPile from = card.CardPile;
			bool isTop = card == from.GetTopCard();
			if (!card.IsCardShown || (from.GetPileType() != eCardPileType.TABLEAU && !isTop)) {
				return null;
			}
			if (isTop && from.GetPileType() != eCardPileType.FOUNDATION) {
				foreach (FoundationGUI foundation in m_Foundations) {
					if (foundation.IsLegalMove(card)) {
						return foundation;
					}
				}
			}
			SolitaireCardPileGUI fromPile = from as SolitaireCardPileGUI;
			foreach (SolitaireCardPileGUI pile in m_Displayer.m_SolitaireCardPileGUI) {
				if (pile != fromPile && pile.IsLegalMove(card) && !(pile.GetTopCard() == null && fromPile != null && fromPile.IsBottomCard(card))) {
					return pile;
				}
			}
			return null;
		}

		private SolitaireCard createCard(SolitaireCard card) {
			m_Displayer.createSolitaireGameObject(card).onCardPressed += cardPressed;
			return card;
		}

		private void cardPressed(SolitaireCard card) {
			ICardPile to = FindNextMove(card);
			if (to == null) {
				m_Displayer.ShakeCard(card);
				return;
			}
			SolitaireMove move = new SolitaireMove(card, card.CardPile, to);
			List<SolitaireCard> cards = takeCards(card);
			SolitaireCard below = move.FromPile.GetTopCard();
			if (move.FromPile.GetPileType() == eCardPileType.TABLEAU && below != null && !below.IsCardShown) {
				m_Displayer.FlipCardAndSetActive(below, true);
				move.FlipedCard = below;
			}
			putCards(cards, to, true);
			record(move);
		}

		/// <summary>A tap on the stock draws its next card to the waste; on an empty stock, turns the waste over.</summary>
		private void drawCard() {
			StockGUI stock = m_Displayer.m_StockGUI;
			SolitaireCard card = stock.GetNextCard();
			if (card != null) {
				m_Displayer.SetCardWastePosition(card);
			} else if (stock.GetTopCard() != null) {
				stock.ResetDeckPosition();
			} else {
				return;
			}
			record(new SolitaireMove(card, stock, stock));
		}

		private void undo() {
			if (m_Moves.Count == 0) {
				m_Displayer.ShakeUndoButton();
				return;
			}
			SolitaireMove move = m_Moves.Pop();
			if (move.FromPile != move.ToPile) {
				List<SolitaireCard> cards = takeCards(move.SolitaireCard);
				if (move.FlipedCard != null) {
					m_Displayer.FlipCard(move.FlipedCard);
				}
				putCards(cards, move.FromPile, true);
			} else if (move.SolitaireCard != null) {
				m_Displayer.UndoStockMove();
			} else {
				// Undoes turning the waste over: every card is drawn again.
				SolitaireCard card;
				while ((card = m_Displayer.m_StockGUI.GetNextCard()) != null) {
					m_Displayer.SetCardWastePosition(card);
				}
			}
			showScore();
		}

		/// <summary>Takes the card and the cards above it off its pile, bottom first.</summary>
		private List<SolitaireCard> takeCards(SolitaireCard card) {
			ICardPile pile = card.CardPile;
			List<SolitaireCard> cards = new List<SolitaireCard>();
			SolitaireCard top;
			do {
				top = pile.GetTopCard();
				cards.Insert(0, pile.DetachCardFromPile(top));
			} while (top != card);
			return cards;
		}

		/// <summary>Only the first card's object is placed: the cards above it are its children and travel with it.</summary>
		private void putCards(List<SolitaireCard> cards, ICardPile pile, bool isTween) {
			m_Displayer.PlaceCardOnTopPile(cards[0], pile, isTween);
			foreach (SolitaireCard card in cards) {
				pile.AttachCardToPile(card);
				card.CardPile = pile;
			}
		}

		private void record(SolitaireMove move) {
			m_Moves.Push(move);
			showScore();
			if (Array.TrueForAll(m_Foundations, f => f.IsComplete)) {
				m_Displayer.SetAllCardActive(false);
				m_Displayer.WinAnimation(m_Moves.Count, NewGame);
			}
		}

		private void showScore() {
			m_Displayer.SetScoreText(m_Moves.Count.ToString());
		}

		private void exitStage() {
			LoadingManager.instance.LoadStage(GameConfig.data.FIRST_STAGE, GameConfig.data.FIRST_STAGE, StageOpenTriggerType.OpenedFromAnotherStage);
		}
	}
}
