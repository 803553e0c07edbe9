/*
 * Drives the solitaire stage through taps on named buttons and cards, then checks piles, card
 * buttons, labels and sounds. Card, Pile and Playable read the live card objects, and a card
 * counts as tappable while its button is enabled. Deal replaces the random deal with a known deck,
 * after Open has made the stage. Each stock tap adds one to the score label, and Win's 24 draws
 * and 52 foundation moves end on 76.
 */
namespace Tests {

	/// <summary>The solitaire stage as a player meets it from the start: opened from its lobby tile, played by tapping.</summary>
	public class SolitaireTests : GameTest {
		static Solitaire Game() { return Stage("Solitaire").GetComponent<Solitaire>(); }

		static StockGUI Stock() { return Stage("Solitaire").GetComponentInChildren<StockGUI>(); }

		static SolitaireCardGUI[] Cards() { return Stage("Solitaire").GetComponentsInChildren<SolitaireCardGUI>(); }

		static SolitaireCardGUI Card(string name) { return Cards().First(c => c.SolitaireCard.Name == name); }

		/// <summary>The cards a player can tap (face up and active).</summary>
		static List<SolitaireCardGUI> Playable() { return Cards().Where(c => c.m_CardButton.enabled).ToList(); }

		static ICardPile Pile(string card) { return Card(card).SolitaireCard.CardPile; }

		static void Tap(string card) { Host.Tap("Card_" + card); }

		static void Open() { Play("Solitaire"); }

		/// <summary>A new game dealt from a deck in suit and rank order with the given cards moved to the given places.</summary>
		static void Deal(params (int index, string card)[] placed) {
			var deck = new List<SolitaireCard>();
			foreach (eCardSuit suit in Enum.GetValues(typeof(eCardSuit)))
				foreach (eCardValue value in Enum.GetValues(typeof(eCardValue))) deck.Add(new SolitaireCard(suit, value));
			// Each placement swaps its card with whatever sits at the index. Places deal row by
			// row: 0 tops pile 0, 7 pile 1, 13 pile 2, 18 pile 3, 22 pile 4, 25 pile 5, 27 pile 6,
			// and 28 to 51 go to the stock.
			foreach (var p in placed) {
				int from = deck.FindIndex(c => c.Name == p.card);
				(deck[from], deck[p.index]) = (deck[p.index], deck[from]);
			}
			Game().Deal(deck);
			EngineLoop.RunFrame(Host.Frame);
		}

		/// <summary>Draws from the stock until a card can be played; returns it.</summary>
		static SolitaireCardGUI DrawUntilPlayable() {
			// 60 taps is more than two passes through a 24-card stock, so a deal where no card can
			// ever move ends in the exception instead of looping.
			for (int i = 0; i < 60; i++) {
				var card = Playable().FirstOrDefault(c => Game().FindNextMove(c.SolitaireCard) != null);
				if (card != null) return card;
				Host.Tap("StockButton");
			}
			throw new Exception("no playable card");
		}

		[Fact]
		public void TheSolitaireTileOpensTheStageAndItsBackButtonReturnsToTheLobby() {
			Open();
			Assert.Null(Stage("Lobby"));
			Assert.Equal("Solitaire", AppEnvironment.instance.getStageName());
			Assert.Equal("SCORE_INITIAL_TEXT", Host.Text("Solitaire/Footer/ScoreLabel"));
			// Host.Button throws for a missing button, as the won-game test shows, so this checks
			// that all four exist.
			foreach (string button in new[] { "StockButton", "NewGameButton", "HintButton", "UndoButton" }) Host.Button(button);
			Host.Tap("BackButton");
			Host.Wait(1f);
			Assert.Null(Stage("Solitaire"));
			Assert.NotNull(Stage("Lobby"));
			Assert.Equal("Lobby", AppEnvironment.instance.getStageName());
		}

		[Fact]
		public void ANewGameDealsSevenPilesWithTheirTopCardUpAndTheRestInTheStockAndStartsTheScoreAgain() {
			Open();
			string[] first = Playable().Select(c => c.name).ToArray();
			Host.Tap("StockButton");
			// The stock tap first puts a point on the score, so the label shows that a new game
			// resets it.
			Host.Tap("NewGameButton");
			Assert.Equal("SCORE_INITIAL_TEXT", Host.Text("ScoreLabel"));
			Assert.Equal(52, Cards().Select(c => c.name).Distinct().Count());
			var piles = Stage("Solitaire").GetComponentsInChildren<SolitaireCardPileGUI>();
			// Pile i holds i + 1 cards with only its top card enabled, 28 in all; the other 24
			// wait face down in the stock.
			for (int i = 0; i < 7; i++) {
				Assert.Equal(i + 1, Cards().Count(c => c.SolitaireCard.CardPile == piles[i]));
				Assert.True(Card(piles[i].GetTopCard().Name).m_CardButton.enabled);
			}
			Assert.Equal(7, Playable().Count);
			Assert.Equal(24, Cards().Count(c => c.SolitaireCard.CardPile == Stock() && !c.SolitaireCard.IsCardShown));
			Assert.NotEqual(first, Playable().Select(c => c.name).ToArray());
		}

		[Fact]
		public void ATappedCardMovesWhereItMayAndShakesWhereItMayNot() {
			Open();
			var stuck = Playable().First(c => Game().FindNextMove(c.SolitaireCard) == null);
			Host.Tap(stuck.name);
			// The shake is a z rotation that has settled back to 0 one second later.
			Assert.NotEqual(0f, stuck.transform.eulerAngles.z);
			Assert.True(Played("WrongMove"));
			Host.Wait(1f);
			Assert.Equal(0f, stuck.transform.eulerAngles.z);
			var card = DrawUntilPlayable();
			// The target is taken before the tap, so the card can be checked to land where
			// FindNextMove chose.
			ICardPile target = Game().FindNextMove(card.SolitaireCard);
			Host.Tap(card.name);
			Assert.Same(target, card.SolitaireCard.CardPile);
		}

		[Fact]
		public void TheStockDealsToTheWasteAndTurnsItOverWhenEmptyWhichUndoTakesBack() {
			Open();
			Host.Tap("StockButton");
			string firstDrawn = Stock().GetTopCard().Name;
			for (int i = 1; i < 24; i++) Host.Tap("StockButton");
			string top = Stock().GetTopCard().Name;
			Assert.Equal(24, Playable().Count(c => c.SolitaireCard.CardPile == Stock()));
			// The 25th tap turns the waste back over: no top card, nothing playable, and a score
			// of 25 from one point per tap.
			Host.Tap("StockButton");
			Assert.Null(Stock().GetTopCard());
			Assert.DoesNotContain(Playable(), c => c.SolitaireCard.CardPile == Stock());
			Assert.Equal("25", Host.Text("ScoreLabel"));
			// Undo restores the waste and takes the point back; turning it over again and drawing
			// once brings back the first card drawn, at 26.
			Host.Tap("UndoButton");
			Assert.Equal(top, Stock().GetTopCard().Name);
			Assert.Equal(24, Playable().Count(c => c.SolitaireCard.CardPile == Stock()));
			Assert.Equal("24", Host.Text("ScoreLabel"));
			Host.Tap("StockButton");
			Assert.Null(Stock().GetTopCard());
			Host.Tap("StockButton");
			Assert.Equal(firstDrawn, Stock().GetTopCard().Name);
			Assert.Equal("26", Host.Text("ScoreLabel"));
		}

		[Fact]
		public void TheHintMarksACardThatCanMove() {
			Open();
			DrawUntilPlayable();
			Host.Tap("HintButton");
			var hint = Stage("Solitaire").transform.Find("Hint");
			Assert.True(hint.gameObject.activeSelf);
			// The marked card shares the hint's x and y and has a greater z.
			var marked = Playable().Single(c => c.transform.position.x == hint.position.x && c.transform.position.y == hint.position.y && c.transform.position.z > hint.position.z);
			Assert.NotNull(Game().FindNextMove(marked.SolitaireCard));
			Assert.True(Played("Hint"));
			Host.Wait(1.1f);
			Assert.False(hint.gameObject.activeSelf);
		}

		/// <summary>
		/// Dealt by rank from the kings down, every pile holds its lowest card on top and the stock the sixes to the aces:
		/// a player who plays to the foundations and otherwise draws wins in 24 draws and 52 foundation moves.
		/// </summary>
		static void Win() {
			Open();
			// Kings first, suit order within a rank; each card is dealt at its index in this list.
			var all = Cards().Select(c => c.SolitaireCard).OrderByDescending(c => c.CardValue).ThenBy(c => c.Suit).ToList();
			Deal(all.Select((c, i) => (i, c.Name)).ToArray());
			for (int moves = 0; moves < 76; moves++) {
				Assert.True(Host.Button("Footer/UndoButton").gameObject.activeInHierarchy, "won too early");
				// A foundation move is taken whenever one exists, otherwise the stock is tapped,
				// 76 taps in all.
				var card = Playable().FirstOrDefault(c => Game().FindNextMove(c.SolitaireCard) is FoundationGUI);
				Host.Tap(card != null ? card.name : "StockButton");
			}
			Assert.Empty(Cards());
		}

		[Fact]
		public void AWonGameShowsThePopupCountingTheScoreAndNewGameDealsAgain() {
			Win();
			Assert.Throws<ArgumentException>(() => Host.Button("UndoButton"));
			Host.Wait(0.6f);
			// 0.6 seconds into the two-second count the label shows a partial score, and after it
			// the full 76.
			Assert.InRange(int.Parse(Host.Text("WinPopUp(Clone)/ScoreLabel")), 1, 75);
			Host.Wait(2f);
			Assert.Equal("76", Host.Text("WinPopUp(Clone)/ScoreLabel"));
			Assert.True(Played("Applause"));
			Host.Tap("WinPopUp(Clone)/NewGameButton");
			Assert.Null(Stage("WinPopUp(Clone)"));
			Assert.Equal(7, Playable().Count);
			Assert.Equal("SCORE_INITIAL_TEXT", Host.Text("ScoreLabel"));
			Assert.Equal(Vector3.zero, Stage("Solitaire").transform.Find("Table").position);
		}

		/// <summary>New game pressed as the score's two-second count ends (its 60th frame runs with the tap): no applause after.</summary>
		[Fact]
		public void NewGamePressedBeforeTheCountEndsStartsNoApplause() {
			Win();
			RunUntil(() => Host.Text("WinPopUp(Clone)/ScoreLabel") != null);
			// RunUntil stops on the label's first frame; 59 more frames leave the tap to run the
			// 60th.
			for (int frame = 1; frame < 60; frame++) EngineLoop.RunFrame(Host.Frame);
			Host.Tap("WinPopUp(Clone)/NewGameButton");
			Assert.Null(Stage("WinPopUp(Clone)"));
			Assert.False(Played("Applause"));
		}

		/// <summary>Pile tops (deck places): 0 S8, 7 H7, 13 D9, 18 HK, 25 DQ; H7's pile has CK under it.</summary>
		[Fact]
		public void TableauCardsGoDownInAlternateColoursAndKingsToEmptyPiles() {
			Open();
			Deal((0, "S8"), (1, "CK"), (7, "H7"), (13, "D9"), (18, "HK"), (25, "DQ"));
			var piles = Stage("Solitaire").GetComponentsInChildren<SolitaireCardPileGUI>();
			// The red H7 goes onto the black S8 of pile 0 and uncovers CK.
			Tap("H7");
			Assert.Same(piles[0], Pile("H7"));
			Assert.True(Card("CK").m_CardButton.enabled, "the card under it turns up");
			// S8 carries H7 onto the red D9 of pile 2; a stacked card sits 30 units below the one
			// it lies on.
			Tap("S8");
			Assert.Same(piles[2], Pile("S8"));
			Assert.Same(piles[2], Pile("H7"));
			Host.Wait(0.5f);
			Assert.Equal(Card("S8").transform.position.y - 30f, Card("H7").transform.position.y);
			// CK, alone on pile 1, stays there; HK then takes the emptied pile 0 and DQ goes onto
			// CK.
			Tap("CK");
			Assert.Same(piles[1], Pile("CK"));
			Tap("HK");
			Assert.Same(piles[0], Pile("HK"));
			Tap("DQ");
			Assert.Same(piles[1], Pile("DQ"));
			// Three undos reach back past the S8 move, so tapping CK where it stayed added no undo
			// step.
			Host.Tap("UndoButton");
			Host.Tap("UndoButton");
			Host.Tap("UndoButton");
			Assert.Same(piles[0], Pile("S8"));
			Assert.Same(piles[0], Pile("H7"));
			Host.Tap("UndoButton");
			Assert.Same(piles[1], Pile("H7"));
			Assert.False(Card("CK").m_CardButton.enabled, "the turned card goes face down again");
			// With no move left to take back, the button shakes.
			Host.Wait(1f);
			Host.Tap("UndoButton");
			Assert.NotEqual(0f, Host.Button("UndoButton").transform.eulerAngles.z);
		}

		/// <summary>Pile tops (deck places): 0 HA, 7 H2, 13 S2, 18 C3.</summary>
		[Fact]
		public void FoundationsTakeAnAceThenTheSuitUpAndGiveCardsBack() {
			Open();
			Deal((0, "HA"), (7, "H2"), (13, "S2"), (18, "C3"));
			Tap("HA");
			Assert.IsType<FoundationGUI>(Pile("HA"));
			Tap("H2");
			Assert.Same(Pile("HA"), Pile("H2"));
			// S2 has no spade foundation to go on, so it stays on a tableau pile.
			Tap("S2");
			Assert.IsType<SolitaireCardPileGUI>(Pile("S2"));
			// Tapping H2 again gives it back from the foundation onto the black C3.
			Tap("H2");
			Assert.Same(Pile("C3"), Pile("H2"));
		}
	}
}
