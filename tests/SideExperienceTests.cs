/*
 * Opens a cascading or fixed-board machine with one side experience switched on, feeds it odds
 * through that experience's own parser where the test needs them, pins the board and spins through
 * the service. Each test then checks what the experience paid, the cells and progress it reports,
 * and the balance. Get picks the experience from the service's list, Odds builds the odds JSON a
 * parser reads, and Data filters a spin's side-experience results by type. Spins use bet 1 or 2 on
 * 25 lines, so the total bet is 25 or 50, and the player starts from 50000.
 */
namespace Tests {

	/// <summary>Each side experience on a machine of its own, alone, through the machine's spin service.</summary>
	public class SideExperienceTests : GameTest {
		/// <summary>
		/// Single throws unless the list holds exactly one experience of type T, so a machine with
		/// the experience missing or doubled fails here.
		/// </summary>
		static T Get<T>(List<ISideExperience> sideExperiences) {
			return sideExperiences.OfType<T>().Single();
		}

		/// <summary>
		/// The type goes under the key from C.R(33422), beside count and totalBetModifier.
		/// </summary>
		static JSONObject Odds(SideExperienceDataType type, int count, float modifier) {
			return new JSONObject("{\"" + C.R(33422) + "\":\"" + type + "\",\"count\":" + count + ",\"totalBetModifier\":" + modifier + "}");
		}

		static List<SideExperienceResultData> Data(ISpinResult result, SideExperienceDataType type) {
			return result.resultSet.GetSideExperiencesResultData().OfType<SideExperienceResultData>().Where(data => data.type == type).ToList();
		}

		/// <summary>
		/// Five reels of four rows, one string per reel; the puzzle and dragon tests rely on it
		/// paying nothing, so only side-experience wins show.
		/// </summary>
		static readonly string[][] NoWin4 = Board("1 3 5 7", "2 4 6 8", "3 5 7 1", "4 6 8 2", "5 7 1 3");

		[Fact]
		public void CoinRainPaysTheTotalBetTimesItsModifier() {
			var service = Open<FixedCascade>("CandyCascade", new SideExperiencesConfiguration { hasCoinRain = true });
			Get<CoinRainSideExperience>(service.sideExperiences).getSideExperinceOddsParser().Parse(
				new JSONObject("{\"" + C.R(33422) + "\":\"COIN_RAIN\",\"" + C.R(57782) + "\":1,\"" + C.R(57813) + "\":3.1}"));
			service.board = NoWin;
			// Total bet is 2 × 25 = 50; the coin rain is the spin's whole win at 150, and the
			// balance ends at 50000 − 50 + 150.
			var result = service.spin(2, 25);
			Assert.Equal(150, result.sideExperincesWins);
			Assert.Equal(150, result.winAmount);
			Assert.Equal(150, Assert.Single(result.resultSet.GetSideExperiencesResultData().OfType<CoinRainSideExperienceResultData>()).winAmount);
			Assert.Equal(50000 - 50 + 150, player.getBalance());
			Assert.Contains(Reported(), e => e.Key == "SE_Rain_Winner" && e.Value["SE_Rain_Reward_Won"] == "150");
		}

		[Fact]
		public void ThePuzzlePaysItsPiecesWhenTheLastIsIn() {
			var service = Open<FixedCascade>("BurstingBlocks", new SideExperiencesConfiguration { hasPuzzleSideExperience = true });
			Get<PuzzleSideExperience>(service.sideExperiences).getSideExperinceOddsParser().Parse(Odds(SideExperienceDataType.PUZZLE, 1, 2));
			service.board = NoWin4;
			// One piece per spin: progress follows the spin count and only the last spin pays, 450
			// = 9 pieces × total bet 25 × modifier 2, where 9 is the PIECES count the balance line
			// assumes.
			for (int piece = 1; piece <= PuzzleSideExperience.PIECES; piece++) {
				var result = service.spin(1, 25);
				var data = Assert.Single(Data(result, SideExperienceDataType.PUZZLE));
				Assert.Equal(piece, data.progress);
				Assert.Equal(piece < PuzzleSideExperience.PIECES ? 0 : 450, result.sideExperincesWins);
			}
			Assert.Equal(50000 - 9 * 25 + 450, player.getBalance());
		}

		[Fact]
		public void TheSideBarKeepsItsSymbolsBetweenVisitsAndPaysWhenFull() {
			ISpinResult result = null;
			// A new service per visit, so the collected symbols must outlive the service: the
			// first visit stores three eights and pays 0, the second reaches the count of 6 and
			// pays 300 = 6 × total bet 50 × modifier 1.
			for (int visit = 0; visit < 2; visit++) {
				var service = Open<FixedCascade>("CandyCascade", new SideExperiencesConfiguration { hasSymbolSideBarSideExperience = true, sideBarSymbolToCollect = OddsData.SYMBOLS.NORMAL_8 });
				Get<SymbolSideBarSideExperience>(service.sideExperiences).getSideExperinceOddsParser().Parse(Odds(SideExperienceDataType.SYMBOL_SIDE_BAR, 6, 1));
				service.board = Board("8 8 8", "1 2 3", "4 5 6", "7 1 2", "3 4 5");
				result = service.spin(2, 25);
				Assert.Equal(visit * 300, result.sideExperincesWins);
			}
			var data = Assert.Single(Data(result, SideExperienceDataType.SYMBOL_SIDE_BAR));
			Assert.Equal(new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(0, 2) }, data.cells);
			Assert.Equal(6, data.progress);
		}

		[Fact]
		public void TheSideBarCollectsASymbolThatFallsInACascadeOnlyOnce() {
			var service = Open<FixedCascade>("CandyCascade", new SideExperiencesConfiguration { hasSymbolSideBarSideExperience = true, sideBarSymbolToCollect = OddsData.SYMBOLS.NORMAL_8 });
			service.board = Board("8 1 2", "3 1 4", "5 1 6", "7 2 3", "2 4 5");
			var steps = Sequence(service, 1, 25);
			// Distinct counts each NORMAL_8 symbol once even when it stays on the board through
			// later cascade steps; the highest progress reported must equal that count.
			int eights = steps.SelectMany(step => step.resultSet.actualSymbols.SelectMany(reel => reel))
				.Where(symbol => symbol.symbolIdentifier == (int)OddsData.SYMBOLS.NORMAL_8).Distinct().Count();
			Assert.Equal(eights, steps.SelectMany(step => Data(step, SideExperienceDataType.SYMBOL_SIDE_BAR)).Max(data => data.progress));
		}

		[Fact]
		public void TheWildMultiplierMultipliesAWinWithWildsOnTheBoard() {
			var service = Open<FixedCascade>("CandyCascade", new SideExperiencesConfiguration { hasWildMultiplierSideExperience = true });
			service.board = Board("1 8 2", "3 W 4", "5 8 6", "7 1 3", "2 4 5");
			var result = service.spin(2, 25);
			// Row 1 reads 8, W, 8 across the first three reels; the 200 total is 100 doubled by
			// the multiplier of 2, and the experience's share is the extra 100.
			Assert.Equal(100, result.sideExperincesWins);
			Assert.Equal(200, result.winAmount);
			Assert.Equal(2, Assert.Single(Data(result, SideExperienceDataType.WILD_MULTIPLIER)).multiplier);
		}

		[Fact]
		public void TheWildDragonLeavesATrailOfWilds() {
			var service = Open<FixedCascade>("BurstingBlocks", new SideExperiencesConfiguration { hasWildDragonSideExperience = true });
			Get<WildDragonSideExperience>(service.sideExperiences).getSideExperinceOddsParser().Parse(Odds(SideExperienceDataType.WILD_DRAGON, 1, 0));
			service.board = NoWin4;
			var result = service.spin(1, 25);
			var trail = Assert.Single(Data(result, SideExperienceDataType.WILD_DRAGON)).cells;
			// The trail has TRAIL_LENGTH different cells, each WILD on the final board.
			Assert.Equal(WildDragonSideExperience.TRAIL_LENGTH, trail.Distinct().Count());
			Assert.All(trail, cell => Assert.Equal("WILD", result.resultSet.actualSymbols[(int)cell.x][(int)cell.y].itemIdentifier));
		}

		[Fact]
		public void MatchAnyTurnsADrawnSymbolWildWhenThatPaysMore() {
			var board = Board("1 1 2 3 4 5", "2 3 4 5 1 2", "3 4 5 1 2 3", "4 5 1 2 3 4", "5 1 2 3 4 5", "2 3 4 5 1 2");
			var plain = Open<FixedCascade>("TileMatchCascade", new SideExperiencesConfiguration());
			plain.board = board;
			// The same board on a machine without match any gives the win the drawn wild has to
			// beat.
			long unchanged = plain.spin(1, 25).winAmount;
			var service = Open<FixedCascade>("TileMatchCascade", new SideExperiencesConfiguration { hasMatchAnySideExperience = true });
			service.board = board;
			// The symbol drawn may not pay more; within a few sequences one does.
			List<CascadingSpinResult> steps = null;
			// Up to 20 sequences run until the first cascade step carries MATCH_ANY data; if none
			// does, Assert.Single below fails.
			for (int tries = 0; tries < 20 && (steps == null || Data(steps[0], SideExperienceDataType.MATCH_ANY).Count == 0); tries++) {
				steps = Sequence(service, 1, 25);
			}
			var data = Assert.Single(Data(steps[0], SideExperienceDataType.MATCH_ANY));
			Assert.NotEmpty(data.cells);
			Assert.All(data.cells, cell => Assert.Equal((int)OddsData.SYMBOLS.WILD, steps[0].resultSet.actualSymbols[(int)cell.x][(int)cell.y].symbolIdentifier));
			Assert.True(steps[0].winAmount > unchanged);
		}

		[Fact]
		public void ExpandedWildsCoverTheirReelBeforeTheBoardIsPaid() {
			var service = Open<FixedSpin>("FruitLines", new SideExperiencesConfiguration { hasExpandedWilds = true });
			service.board = Board("1 3 5", "2 W 6", "1 4 6", "4 6 8", "5 7 1");
			var result = service.spin(1, 25);
			// The wild at (1,1) expands to (1,0) and (1,2); the top row then reads 1, W, 1, so a
			// NORMAL_1 line win passes through (1,0).
			Assert.Equal(new[] { new Vector2(1, 0), new Vector2(1, 2) }, Assert.Single(Data(result, SideExperienceDataType.EXPANDED_WILD)).cells);
			Assert.Contains(result.lineWinsList, win => win.symbolType == OddsData.SYMBOLS.NORMAL_1 && win.winningSymbols.Contains(new Vector2(1, 0)));
		}

		[Fact]
		public void FreeSpinsRunOnTheFeatureReels() {
			var service = Open<FixedSpin>("a55595");
			// One strip per reel, for the feature reels named in the machine's side-experience
			// configuration.
			string[][] strips = ConstantReelsDefinitions.getConstantReelsDefinitions(settings.data.sideExperiencesConfiguration.featureReels);
			string wild = settings.HEIGHT_CONFIGURATION.getDefaultIdentifierForType(OddsData.SYMBOLS.WILD);
			service.addFreeSpinsToSpinResult(2);
			var first = service.spin(1, 25);
			var changed = Assert.Single(Data(first, SideExperienceDataType.SCATTER_CHANGE_REEL_EXPERIENCE)).cells;
			Assert.NotEmpty(changed);
			Assert.All(changed, cell => Assert.IsType<ConstReelsChangedDuringFreeSpinsSymbolData>(Assert.Single(SideExperienceBoard.at(first.resultSet, cell).GetSideExperienceData())));
			// Each reel of the first free spin must show a wrapping window of consecutive strip
			// items, with wilds allowed in any cell.
			for (int reel = 0; reel < strips.Length; reel++) {
				string[] items = first.resultSet.actualSymbols[reel].Select(symbol => symbol.itemIdentifier).ToArray();
				Assert.Contains(Enumerable.Range(0, strips[reel].Length), stop =>
					items.Select((item, row) => item == wild || item == strips[reel][(stop + row) % strips[reel].Length]).All(match => match));
			}
			// Only the first free spin changes the reels.
			Assert.Empty(Data(service.spin(1, 25), SideExperienceDataType.SCATTER_CHANGE_REEL_EXPERIENCE));
		}

	}
}
