/*
 * Plays a cascade machine's CascadingSpinService through whole sequences and checks what each step
 * reports: its wins, the cells it removes, the flying sack and the last step's total. Each
 * sequence starts from a board the test gives through FixedCascade. Sequence keeps spinning while
 * a step has a cascade and is not the last, so each further spin call is one refill step. The
 * free-spin test swaps in RecordingOdds to see which free-spin count the service draws its odds
 * with.
 */
namespace Tests {

	/// <summary>Cascade sequences as a cascade machine runs them: its prefab's settings and a CascadingSpinService.</summary>
	public class CascadeTests : GameTest {
		/// <summary>An odds service that records what the spin service asks of it.</summary>
		class RecordingOdds : IOddsService {
			/// <summary>
			/// Built once from the machine's default odds and returned on every request, so the
			/// spin draws as it would with its usual odds.
			/// </summary>
			readonly OddsTypeData odds;
			public readonly List<ISideExperienceOdds> parsers = new List<ISideExperienceOdds>();
			public readonly List<int> freeSpinsSeen = new List<int>();
			public RecordingOdds(MachineSettings settings) { odds = DefaultOddsData.getDefaultOdds(settings); }
			public void addSideExperienceParser(ISideExperienceOdds parser) { parsers.Add(parser); }
			public void pollOdds(IPlayer player, int lines) { }
			public OddsTypeData getCurrentOdds(SpinCounters counters) {
				// Calls without counters are skipped, so the list holds, in order, only the counts
				// that came with a request.
				if (counters != null) freeSpinsSeen.Add(counters.CurrentFreeSpins);
				return odds;
			}
			public FlyingSackData getSackOdds() { return odds.FlyingSackOdds; }
			public string getOddsId() { return "recorded"; }
			public void IncrementSpin() { }
		}

		[Fact]
		public void ARegularCascadeRemovesTheWinsUntilNoWinIsLeftAndThenSettlesItsSack() {
			var service = Open<FixedCascade>("CandyCascade", new SideExperiencesConfiguration());
			service.board = LineWin;
			service.sack = new FlyingSackGenerator.SackWin(3, SackWinType.SMALL);
			var steps = Sequence(service, 2, 25);
			Assert.True(steps.Count > 1);
			Assert.Equal(100, steps[0].winAmount);
			Assert.All(steps.Take(steps.Count - 1), step => Assert.True(step.hasCascade && step.lineWinsList.Count > 0 && !step.isLastInSequence
				&& step.sackWinType == SackWinType.NONE));
			// The second step carries one cascade datum, the cells that the first step's win
			// removes, given as (reel, row): here the three NORMAL_8 on row 1 of LineWin.
			var removed = Assert.IsType<CascadeSideExperienceData>(Assert.Single(steps[1].resultSet.GetSideExperiencesResultData()));
			Assert.Equal(new[] { new Vector2(0, 1), new Vector2(1, 1), new Vector2(2, 1) }, removed.symbolsToCascade);
			var last = steps.Last();
			Assert.True(last.isLastInSequence && !last.hasCascade);
			Assert.Equal((SackWinType.SMALL, 150L), (last.sackWinType, last.flyingSackWinAmount));
			Assert.DoesNotContain(last.lineWinsList, win => win.symbolType != OddsData.SYMBOLS.SCATTER);
			long sequenceWin = steps.Take(steps.Count - 1).Sum(step => step.winAmount);
			// The last step reports the sum of the earlier steps' wins rather than a win of its
			// own.
			Assert.Equal(sequenceWin, last.winAmount);
			// The 50 total bet (2 on each of 25 lines) is charged once for the whole sequence, not
			// at each refill.
			Assert.Equal(50000 - 50 + sequenceWin, player.getBalance());
			Assert.Equal(50, player.getScore());
		}

		[Fact]
		public void ABurstingCascadeAlsoRemovesTheNeighboursOfEachWin() {
			var service = Open<FixedCascade>("BurstingBlocks", new SideExperiencesConfiguration());
			service.board = Board("8 1 2 3", "8 3 4 5", "8 5 6 7", "1 7 3 2", "2 4 5 6");
			var steps = Sequence(service, 1, 25);
			var burst = Assert.IsType<BurstingResultData>(Assert.Single(steps[1].resultSet.GetSideExperiencesResultData()));
			var top = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(2, 0) };
			Assert.Equal(top, burst.mainExplosions);
			Assert.Equal(top.Concat(new[] { new Vector2(0, 1), new Vector2(1, 1), new Vector2(2, 1), new Vector2(3, 0) }).OrderBy(c => c.x * 10 + c.y),
				burst.symbolsToCascade.OrderBy(c => c.x * 10 + c.y));
			Assert.True(steps.Last().isLastInSequence);
		}

		[Fact]
		public void TheLastFreeSpinStillDrawsWithTheFreeSpinCount() {
			var service = Open<FixedCascade>("CandyCascade", new SideExperiencesConfiguration { hasCoinRain = true });
			var odds = new RecordingOdds(settings);
			service.setOddsService(odds);
			Assert.IsType<CoinRainSideExperienceOdds>(Assert.Single(odds.parsers));
			// One free spin is granted, and the spin uses it and leaves none. Yet the odds were
			// last asked with a count of 1, so they are drawn before the count drops.
			service.addFreeSpinsToSpinResult(1);
			var result = (CascadingSpinResult)service.spin(2, 25);
			Assert.True(result.isFreeSpin);
			Assert.Equal(1, odds.freeSpinsSeen.Last());
			Assert.Equal(0, service.getCurrentFreeSpins());
		}
	}
}
