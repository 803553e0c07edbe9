using System.Collections.Generic;
using System.Linq;
using MelriRia;
using UnityEngine;
using Xunit;

namespace Tests {

	/// <summary>Cascade sequences as a cascade machine runs them: its prefab's settings and a CascadingSpinService.</summary>
	public class CascadeTests : GameTest {
		/// <summary>A CascadingSpinService whose next first board (and sack) the test gives; refills are the game's.</summary>
		public class FixedBoardCascade : CascadingSpinService {
			public string[][] board;
			public FlyingSackGenerator.SackWin sack;
			public FixedBoardCascade(MachineSettings settings, IMachineData data) : base(settings, data) { }
			public override ResultSet getResultSet(int columns, int rows) {
				if (board == null) return base.getResultSet(columns, rows);
				var result = new ResultSet(machineSettings.HEIGHT_CONFIGURATION, machineSettings.GetMachineTableDimensions());
				result.setActualAndVisibleSymbols(board);
				result.SackWin = sack;
				return result;
			}
		}

		/// <summary>An odds service that records what the spin service asks of it.</summary>
		class RecordingOdds : IOddsService {
			readonly OddsTypeData odds;
			public readonly List<ISideExperienceOdds> parsers = new List<ISideExperienceOdds>();
			public readonly List<int> freeSpinsSeen = new List<int>();
			public RecordingOdds(MachineSettings settings) { odds = DefaultOddsData.getDefaultOdds(settings); }
			public void addSideExperienceParser(ISideExperienceOdds parser) { parsers.Add(parser); }
			public void pollOdds(IPlayer player, int lines) { }
			public OddsTypeData getCurrentOdds(SpinCounters counters) {
				if (counters != null) freeSpinsSeen.Add(counters.CurrentFreeSpins);
				return odds;
			}
			public FlyingSackData getSackOdds() { return odds.FlyingSackOdds; }
			public string getOddsId() { return "recorded"; }
			public void IncrementSpin() { }
		}

		public static Player player;
		public static MachineSettings settings;

		/// <summary>The machine of that tag, with only the given side experiences when they are given.</summary>
		public static FixedBoardCascade Open(string tag, SideExperiencesConfiguration sideExperiences = null) {
			settings = Settings(tag);
			if (sideExperiences != null) settings.data.sideExperiencesConfiguration = sideExperiences;
			var service = new FixedBoardCascade(settings, new MachineData(tag, settings.PROGRESSIVE_JACKPOT_CONFIGURATION));
			player = new Player();
			service.setPlayer(player);
			return service;
		}

		/// <summary>One string per reel, its rows top to bottom: 1..8 for NORMAL_n, W and S for wild and scatter.</summary>
		public static string[][] Board(params string[] reels) {
			var names = new Dictionary<string, string> { { "W", "WILD" }, { "S", "SCATTER" } };
			return reels.Select(r => r.Split(' ').Select(c => names.ContainsKey(c) ? names[c] : "NORMAL_" + c).ToArray()).ToArray();
		}

		/// <summary>The steps of one sequence, first to last.</summary>
		public static List<CascadingSpinResult> Sequence(CascadingSpinService service, int bet, int lines) {
			var steps = new List<CascadingSpinResult> { (CascadingSpinResult)service.spin(bet, lines) };
			while (!steps.Last().isLastInSequence && steps.Last().hasCascade) steps.Add((CascadingSpinResult)service.spin(bet, lines));
			return steps;
		}

		[Fact]
		public void ARegularCascadeRemovesTheWinsUntilNoWinIsLeft() {
			var service = Open("CandyCascade", new SideExperiencesConfiguration());
			service.board = Board("1 8 2", "3 8 4", "5 8 6", "7 1 3", "2 4 5");
			var steps = Sequence(service, 2, 25);
			Assert.True(steps.Count > 1);
			Assert.Equal(100, steps[0].winAmount);
			Assert.All(steps.Take(steps.Count - 1), step => Assert.True(step.hasCascade && step.lineWinsList.Count > 0 && !step.isLastInSequence));
			var removed = Assert.IsType<CascadeSideExperienceData>(Assert.Single(steps[1].resultSet.GetSideExperiencesResultData()));
			Assert.Equal(new[] { new Vector2(0, 1), new Vector2(1, 1), new Vector2(2, 1) }, removed.symbolsToCascade);
			var last = steps.Last();
			Assert.True(last.isLastInSequence && !last.hasCascade);
			Assert.DoesNotContain(last.lineWinsList, win => win.symbolType != OddsData.SYMBOLS.SCATTER);
			long sequenceWin = steps.Take(steps.Count - 1).Sum(step => step.winAmount);
			Assert.Equal(sequenceWin, last.winAmount);
			Assert.Equal(50000 - 50 + sequenceWin, player.getBalance());
			Assert.Equal(50, player.getScore());
		}

		[Fact]
		public void ABurstingCascadeAlsoRemovesTheNeighboursOfEachWin() {
			var service = Open("BurstingBlocks", new SideExperiencesConfiguration());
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
		public void ASackDrawnOnAFirstBoardThatCascadesIsPaidAtTheEnd() {
			var service = Open("CandyCascade", new SideExperiencesConfiguration());
			service.board = Board("1 8 2", "3 8 4", "5 8 6", "7 1 3", "2 4 5");
			service.sack = new FlyingSackGenerator.SackWin(3, SackWinType.SMALL);
			var steps = Sequence(service, 2, 25);
			Assert.All(steps.Take(steps.Count - 1), step => Assert.Equal(SackWinType.NONE, step.sackWinType));
			Assert.Equal(SackWinType.SMALL, steps.Last().sackWinType);
			Assert.Equal(150, steps.Last().flyingSackWinAmount);
		}

		[Fact]
		public void TheLastFreeSpinStillDrawsWithTheFreeSpinCount() {
			var service = Open("CandyCascade", new SideExperiencesConfiguration { hasCoinRain = true });
			var odds = new RecordingOdds(settings);
			service.setOddsService(odds);
			Assert.IsType<CoinRainSideExperienceOdds>(Assert.Single(odds.parsers));
			service.addFreeSpinsToSpinResult(1);
			var result = (CascadingSpinResult)service.spin(2, 25);
			Assert.True(result.isFreeSpin);
			Assert.Equal(1, odds.freeSpinsSeen.Last());
			Assert.Equal(0, service.getCurrentFreeSpins());
		}

		[Fact]
		public void AMatchAnyCascadeRemovesEachRunOfItsBoard() {
			var service = Open("TileMatchCascade", new SideExperiencesConfiguration());
			service.board = Board("1 1 1 2 3 4", "2 3 4 5 1 2", "3 4 5 1 2 3", "4 5 1 2 3 4", "5 1 2 3 4 5", "2 3 4 5 1 2");
			var steps = Sequence(service, 1, 25);
			var removed = Assert.IsType<CascadeSideExperienceData>(Assert.Single(steps[1].resultSet.GetSideExperiencesResultData()));
			Assert.Equal(new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(0, 2) }, removed.symbolsToCascade);
			Assert.Equal(3, steps[0].winAmount);
		}
	}
}
