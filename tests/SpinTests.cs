/*
 * Opens a machine by name, mostly with a FixedSpin service whose board the test pins, spins at a
 * given bet and line count, and checks the result, the player's balance and score, and the
 * reported events. Boards list one string per reel, and a cell (reel, row) is taken from that
 * reel's string. The player starts with 50000, and a spin that is not free costs bet × lines.
 */
namespace Tests {

	/// <summary>Spins as the machine runs them: its prefab's settings, its MachineData, a SpinService and the player.</summary>
	public class SpinTests : GameTest {
		[Fact]
		public void APaidSpinTakesTheBetPaysTheLineAndAddsScore() {
			var service = Open<FixedSpin>("FruitLines");
			service.board = LineWin;
			// Bet 2 on 25 lines costs 50; the line win of 100 gives 50000 − 50 + 100, and the
			// score rises by the total bet of 50.
			var result = service.spin(2, 25);
			var win = Assert.Single(result.lineWinsList);
			Assert.Equal(0, win.lineIndex);
			Assert.Equal(OddsData.SYMBOLS.NORMAL_8, win.symbolType);
			Assert.Equal(new[] { new Vector2(0, 1), new Vector2(1, 1), new Vector2(2, 1) }, win.winningSymbols);
			Assert.Equal(100, result.winAmount);
			Assert.Equal(50000 - 50 + 100, player.getBalance());
			Assert.Equal(50, player.getScore());
			Assert.Equal(BIG_WIN_TYPE.NONE, result.bigWinType);
			var report = Reported().Last();
			Assert.Equal("GameEvent", report.Key);
			Assert.Equal("100", report.Value["win_amount"]);
			Assert.Equal("50", report.Value["total_bet"]);
		}

		[Fact]
		public void WaysPayEveryWayOfTheSymbolAcrossAdjacentReels() {
			var service = Open<FixedSpin>("GemWays");
			service.board = Board("1 2 3", "1 1 4", "W 5 6", "1 3 4", "5 6 2");
			var result = service.spin(3, 25);
			var win = Assert.Single(result.lineWinsList);
			Assert.Equal(OddsData.SYMBOLS.NORMAL_1, win.symbolType);
			// The five cells are the 1 on reels 0 and 3, both 1s on reel 1 and the wild on reel 2.
			Assert.Equal(5, win.winningSymbols.Count);
			// 1 x 2 x 1 x 1 ways of four reels, paying 2 per way at bet 3.
			Assert.Equal(12, result.winAmount);
		}

		[Fact]
		public void MatchAnyPaysEachCellOfRunsAlongReelsAndRowsOnce() {
			var service = Open<FixedSpin>("CardMatch");
			service.board = Board("1 1 1", "1 4 2", "1 4 5", "3 4 2", "5 2 3");
			var result = service.spin(2, 25);
			// Runs: reel 0 down (1 1 1), row 0 across reels 0 to 2 (1 1 1), and row 1 across reels
			// 1 to 3 (4 4 4).
			Assert.Equal(3, result.lineWinsList.Count);
			// Five NORMAL_1 cells (the corner is in two runs) pay 1 each and three NORMAL_4 cells pay 4 each, at bet 2.
			Assert.Equal((5 * 1 + 3 * 4) * 2, result.winAmount);
		}

		[Fact]
		public void ScattersAwardFreeSpinsAndAFreeSpinUsesTheFreeSpinTable() {
			var service = Open<FixedSpin>("FruitLines");
			service.board = Board("S 1 2", "3 4 5", "6 S 7", "8 1 2", "3 4 S");
			var result = service.spin(1, 25);
			Assert.True(result.hasScatter);
			// Three scatters give 10 free spins here; the free spin below lands on the same board.
			Assert.Equal(10, service.getCurrentFreeSpins());
			Assert.True(service.hasFollowUpSpin());
			long balance = player.getBalance();
			result = service.spin(1, 25);
			Assert.True(result.isFreeSpin);
			Assert.Equal(balance, player.getBalance());
			// The free-spin table gives 5 spins for 3 scatters.
			Assert.Equal(10 - 1 + 5, service.getCurrentFreeSpins());
		}

		[Fact]
		public void ABonusIsPaidAsScoreTimesMultiplierTimesBetOnceItsGameEnds() {
			var service = Open<FixedSpin>("FruitLines");
			service.board = Board("B 1 2", "3 4 5", "6 B 7", "8 1 2", "3 4 B");
			var result = service.spin(4, 25);
			Assert.True(result.hasBonus);
			Assert.Equal(2, result.bonusResult.bonusMultiplier);
			Assert.InRange(result.bonusResult.bonusScore, 25, 250);
			Assert.Equal(0, result.bonusResult.bonusScore % 25);
			int reported = Reported().Count;
			long balance = player.getBalance();
			// Paying 50 gives 50 × multiplier 2 × bet 4 = 400, credited and reported once; a
			// second call returns the same result without paying again.
			result = service.addBonusToSpinResult(50);
			Assert.Equal(50 * 2 * 4, result.bonusResult.bonusWin);
			Assert.Equal(balance + 400, player.getBalance());
			Assert.False(result.hasBonus);
			Assert.Equal(reported + 1, Reported().Count);
			Assert.Same(result, service.addBonusToSpinResult(50));
			Assert.Equal(balance + 400, player.getBalance());
		}

		[Fact]
		public void BigMegaAndUltraWinsAreEightSixteenAndTwentyFourTotalBets() {
			var service = Open<FixedSpin>("FruitLines");
			service.board = Board("B 1 2", "3 4 5", "6 B 7", "8 1 2", "3 4 B");
			// Select is lazy, so each spin and bonus runs only as ToArray enumerates, in order;
			// with the multiplier of 2 from the bonus test, scores 100, 200 and 300 pay 200, 400
			// and 600, which are 8, 16 and 24 times the total bet of 25.
			var tiers = new[] { 100, 200, 300 }.Select(score => {
				service.spin(1, 25);
				return service.addBonusToSpinResult(score).bigWinType;
			});
			Assert.Equal(new[] { BIG_WIN_TYPE.BIG_WIN, BIG_WIN_TYPE.MEGA_WIN, BIG_WIN_TYPE.ULTRA_WIN }, tiers.ToArray());
		}

		[Fact]
		public void JackpotSymbolsPayHalvesOfTheMachineJackpot() {
			var service = Open<FixedSpin>("FruitLines");
			service.board = Board("J 1 2", "3 J 5", "6 J 7", "8 1 J", "3 4 5");
			var result = service.spin(1, 25);
			Assert.True(result.hasJackpot);
			Assert.Equal(eJackpotType.REGULAR, result.jackpotType);
			Assert.Equal(500000, result.jackpotWin);
			Assert.Equal(50000 - 25 + 500000, player.getBalance());
		}

		[Fact]
		public void ProgressiveJackpotsPayTheHighestTierTheBetAndTheSymbolsReach() {
			var service = Open<FixedSpin>("GemWays");
			machineData.BronzeJackpot = 50000;
			machineData.SilverJackpot = 250000;
			machineData.GoldJackpot = 1000000;
			service.board = Board("J 2 3", "4 J 5", "6 2 J", "J 3 4", "5 6 2");
			// Bet 5 reaches the silver tier; at bet 1 the same board only reaches bronze.
			var result = service.spin(5, 25);
			Assert.Equal(eJackpotType.SILVER, result.jackpotType);
			Assert.Equal(250000, result.jackpotWin);
			result = service.spin(1, 25);
			Assert.Equal(eJackpotType.BRONZE, result.jackpotType);
		}

		[Fact]
		public void AFlyingSackIsDrawnAndPaidOnlyWhenCaught() {
			var service = Open<FixedSpin>("FruitLines");
			ISpinResult result = null;
			// Spins until a sack is drawn, up to 500 times; a pending bonus is settled first with
			// a score of 25.
			for (int i = 0; i < 500 && (result == null || result.sackWinType == SackWinType.NONE); i++) {
				if (result != null && result.hasBonus) service.addBonusToSpinResult(25);
				result = service.spin(1, 25);
			}
			Assert.NotEqual(SackWinType.NONE, result.sackWinType);
			Assert.Equal(0, result.flyingSackWinAmount % 25);
			// The sack pays a whole number of total bets of 25, from 2 to 50 of them.
			Assert.InRange(result.flyingSackWinAmount / 25, 2, 50);
			long balance = player.getBalance(), win = result.winAmount;
			// Catching the sack pays its amount into the balance and the result's win, and clears
			// the sack.
			result = service.addFlyingSackToSpinResult(true, result.flyingSackWinAmount);
			Assert.Equal(balance + result.flyingSackWinAmount, player.getBalance());
			Assert.Equal(win + result.flyingSackWinAmount, result.winAmount);
			Assert.Equal(SackWinType.NONE, result.sackWinType);
		}

		[Fact]
		public void ASpinReachingTheLevelsScoreReportsTheLevelUpAndItsBonus() {
			var service = Open<FixedSpin>("FruitLines");
			service.board = NoWin;
			// 490 plus the spin's 25 is 515; the level-up keeps 15 over, so level 1 needs 500, and
			// the next spin's 25 leaves 40, short of level 2.
			player.addScore(490);
			var result = service.spin(1, 25);
			Assert.True(result.hasLevelUp);
			Assert.Equal(LevelComponent.getLevelUpBonus(1), result.levelUpAmount);
			player.levelUp();
			Assert.Equal(2, player.getLevel());
			Assert.Equal(15, player.getScore());
			Assert.False(service.spin(1, 25).hasLevelUp);
			// A level-up keeps the whole surplus, past an int's range too.
			player.addScore(3L * int.MaxValue);
			player.levelUp();
			Assert.Equal(15 + 25 + 3L * int.MaxValue - (long)LevelComponent.getLevelUpNeededScore(2), player.getScore());
		}

		[Fact]
		public void WildsStayInPlaceDuringFreeSpins() {
			var service = Open<FixedSpin>("FruitLines");
			service.spin(1, 25);
			service.addFreeSpinsToSpinResult(6);
			var boards = Enumerable.Range(0, 6).Select(i => service.spin(1, 25).resultSet.getResultSymbolsIntRepresntation()).ToList();
			int wilds = 0;
			// A wild on one free spin must be in the same cell on the next, and at least one wild
			// must turn up.
			for (int k = 1; k < boards.Count; k++)
				for (int reel = 0; reel < 5; reel++)
					for (int row = 0; row < 3; row++)
						if (boards[k - 1][reel][row] == (int)OddsData.SYMBOLS.WILD) {
							wilds++;
							Assert.Equal((int)OddsData.SYMBOLS.WILD, boards[k][reel][row]);
						}
			Assert.True(wilds > 0);
		}

		[Fact]
		public void ConstantReelsShowConsecutiveItemsOfTheMachinesStrips() {
			var service = Open<FixedSpin>("a55595");
			var strips = ConstantReelsDefinitions.getConstantReelsDefinitions("a55595");
			for (int spin = 0; spin < 20; spin++) {
				var board = service.spin(1, 25).resultSet.actualSymbols;
				for (int reel = 0; reel < 5; reel++) {
					var strip = strips[reel];
					// Each reel shows three consecutive items of its strip, wrapping at the end; a
					// strip item equal to A.j.vg(55895) matches whatever is shown.
					Assert.Contains(Enumerable.Range(0, strip.Length), stop => Enumerable.Range(0, 3).All(row =>
						strip[(stop + row) % strip.Length] == board[reel][row].itemIdentifier || strip[(stop + row) % strip.Length] == A.j.vg(55895)));
				}
			}
		}

		[Fact]
		public void DefaultOddsAreUsedBeforeAnyServerReply() {
			var service = Open<FixedSpin>("ClassicSevens");
			// Score 125 = bet 1 × 5 lines × factor 25.
			service.lineNumberScoreFactor = 25;
			var result = service.spin(1, 5);
			Assert.Equal(C.R(57670), result.odds_id);
			Assert.Equal(125, player.getScore());
			var items = new[] { "NORMAL_1", "NORMAL_2", "NORMAL_3", "NORMAL_4", "WILD" };
			Assert.All(result.resultSet.actualSymbolsArray.getResultSymbolsListWithinDimensions(), s => Assert.Contains(s.itemIdentifier, items));
		}

		/// <summary>Of a board wider than the table only the table's reels are within it; an item the machine lacks is no symbol.</summary>
		[Fact]
		public void ABoardKeepsToTheTableAndAnItemTheMachineLacksIsNoSymbol() {
			var service = Open<FixedSpin>("FruitLines");
			service.board = Board("1 8 2", "3 8 4", "5 8 6", "7 1 3", "2 4 5", "6 7 8");
			// The sixth reel falls outside the 5 × 3 table, leaving 15 cells.
			Assert.Equal(15, service.getResultSet(5, 3).actualSymbolsArray.getResultSymbolsListWithinDimensions().Count);
			service.board = Board("1 8 2", "3 8 4", "5 X 6", "7 1 3", "2 4 5");
			var result = service.spin(2, 25);
			// X is no item of the machine, so its cell reads -1 and no line win passes through it.
			Assert.Equal(-1, result.resultSet.getResultSymbolsIntRepresntation()[2][1]);
			Assert.DoesNotContain(result.lineWinsList, win => win.winningSymbols.Contains(new Vector2(2, 1)));
		}

		[Fact]
		public void BoardsHonourSymbolHeightsReelLimitsAndOneSpecialPerReel() {
			// The prefab's settings are changed before Open so the machine reads them: wilds two
			// rows tall and bonuses limited to listed reels.
			var prefab = Resources.Load<GameObject>("FruitLines/Prefab/FruitLines");
			var symbols = prefab.GetComponent<MachineSettings>().data.heightConfiguration;
			symbols.getSymbolDimensionByItemId("WILD").height = 2;
			var bonus = symbols.getSymbolDimensionByItemId("BONUS");
			bonus.isLimitedToSpecificReels = true;
			bonus.specificReelsList = new List<int> { 2, 3 };
			var service = Open<FixedSpin>("FruitLines");
			for (int spin = 0; spin < 200; spin++) {
				var board = service.getResultSet(5, 3).getResultSymbolsIntRepresntation();
				for (int reel = 0; reel < 5; reel++) {
					// A two-row wild fills rows 0 to 1 or 1 to 2; a lone wild or a full wild
					// column fails.
					string column = string.Concat(board[reel].Select(s => s == (int)OddsData.SYMBOLS.WILD ? "W" : "."));
					Assert.Contains(column, new[] { "...", "WW.", ".WW" });
					Assert.True(board[reel].Count(s => s == SCATTER || s == BONUS || s == JACKPOT) <= 1);
					// specificReelsList counts reels from one here: 2 and 3 allow the zero-based
					// reels 1 and 2.
					if (reel != 1 && reel != 2) Assert.DoesNotContain((int)OddsData.SYMBOLS.BONUS, board[reel]);
				}
			}
		}

		[Fact]
		public void AMachinesJackpotsAreSavedAndLoadedAgain() {
			Open<FixedSpin>("GemWays");
			machineData.Jackpot = 1234567;
			machineData.GoldJackpot = 2000000;
			// After the reset a new MachineData reads the stored jackpots back, while a machine
			// with none stored starts on the initial default.
			EngineLoop.Reset();
			var loaded = new MachineData("GemWays", settings.PROGRESSIVE_JACKPOT_CONFIGURATION);
			Assert.Equal(1234567, loaded.Jackpot);
			Assert.Equal(2000000, loaded.GoldJackpot);
			Assert.Equal(MachineData.INITIAL_DEFAULT_JACKPOT, new MachineData("FruitLines").Jackpot);
		}
	}
}
