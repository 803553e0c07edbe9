/*
 * Builds a MachineView from a machine prefab's settings, without the Machine, and drives it with
 * results from a spin service whose board each test sets. Every view event is written by name into
 * events, and each started result into started. onNextSpinRequest answers with nextSpin(), which
 * is null unless a test supplies follow-up spins. Tests run the engine loop for set times and
 * compare the event order, the landed symbol indices and the wins raised.
 */
namespace Tests {

	/// <summary>The machine's view of the reels, driven as the machine drives it, with the spin service's results.</summary>
	public class MachineViewTests : GameTest {
		MachineView view;
		/// <summary>
		/// One name for each raised event, in order; a win adds its type's name, such as "SCATTER".
		/// </summary>
		readonly List<string> events = new List<string>();
		readonly List<ISpinResult> started = new List<ISpinResult>();
		/// <summary>What the machine answers onNextSpinRequest with.</summary>
		Func<ISpinResult> nextSpin = () => null;

		/// <summary>The view on the machine prefab's settings (without the machine itself) and its spin service S.</summary>
		S OpenView<S>(string tag) where S : ISpinService {
			new GameObject("ResourceManager").AddComponent<ResourceManager>();
			// For example, "FruitLines" loads FruitLines/Prefab/FruitLines.
			settings = Resources.Load<GameObject>(tag + "/Prefab/" + tag).GetComponent<MachineSettings>();
			// A component on a prefab loaded from Resources is not woken by Unity, so Awake is
			// called by hand.
			settings.Awake();
			player = new Player();
			view = MachineView.Create(settings, new GameObject(tag).transform);
			view.onSpinStart += result => { events.Add("start"); started.Add(result); };
			view.onStopSpinAvailable += () => events.Add("stopAvailable");
			view.onSpinAnimationEnd += () => events.Add("stopped");
			view.onDisplayResult += result => events.Add("result");
			view.onWin += win => events.Add(win.getWinType().ToString());
			view.onPauseSpot += () => events.Add("pauseSpot");
			// "next" is recorded before nextSpin runs, so each request is counted, even one
			// answered with null.
			view.onNextSpinRequest += () => { events.Add("next"); return nextSpin(); };
			view.onSpinEnd += () => events.Add("end");
			// S needs a public constructor taking the settings and a MachineData; otherwise
			// Activator throws at run time.
			var service = (S)Activator.CreateInstance(typeof(S), settings, new MachineData(tag, settings.PROGRESSIVE_JACKPOT_CONFIGURATION));
			service.setPlayer(player);
			return service;
		}

		static ISpinResult Spin(FixedSpin service, string[][] board) {
			service.board = board;
			return service.spin(1, 25);
		}

		int[][] Symbols() {
			// Indexed as [reel][row], the same shape as the result set's int representation it is
			// compared with.
			return view.getReelSystem().reelsList.Select(reel => reel.symbolList.Select(symbol => symbol.symbolIndex).ToArray()).ToArray();
		}

		[Fact]
		public void ASpinStopsItsReelsLeftToRightAndRaisesTheEventsInTheMachinesOrder() {
			var service = OpenView<FixedSpin>("FruitLines");
			var result = Spin(service, LineWin);
			view.show(result, SPIN_SPEED_SETTINGS.DEFAULT);
			Assert.True(view.IsSpinAnimationInProgress());
			EngineLoop.Run(1f);
			var reels = view.getReelSystem().reelsList;
			// One second in, the first reel has stopped and the fifth still turns, so the reels
			// stop left to right.
			Assert.False(reels[0].isSpinning);
			Assert.True(reels[4].isSpinning);
			Assert.Equal(new[] { "start" }, events);
			EngineLoop.Run(3f);
			Assert.Equal(new[] { "start", "stopped", "result", "pauseSpot", "next", "end" }, events);
			Assert.Equal(result.resultSet.getResultSymbolsIntRepresntation(), Symbols());
			Assert.True(view.IsDisplayingLineResults());
			// The line system shows the first line win of the result.
			Assert.Same(result.lineWinsList[0], view.lineSystem.shownWin);
		}

		[Fact]
		public void TheViewHoldsAtAWinAndAtThePauseSpotUntilEveryPauseIsReleased() {
			var service = OpenView<FixedSpin>("FruitLines");
			// Each win takes two unnamed pauses and one named "MACHINE".
			view.onWin += win => { view.Pause(); view.Pause(); view.Pause("MACHINE"); };
			view.onPauseSpot += () => view.Pause();
			view.show(Spin(service, Board("S 1 2", "3 4 5", "6 S 7", "8 1 2", "3 4 S")), SPIN_SPEED_SETTINGS.QUICK);
			EngineLoop.Run(3f);
			Assert.Equal("SCATTER", events.Last());
			view.Continue();
			// After a single unnamed Continue, the view still holds at the scatter.
			EngineLoop.Run(1f);
			Assert.Equal("SCATTER", events.Last());
			view.Continue("MACHINE");
			EngineLoop.Run(1f);
			// Only after the "MACHINE" pause is released does the view move on and hold at the
			// pause spot.
			Assert.Equal("pauseSpot", events.Last());
			view.Continue();
			EngineLoop.Run(2f);
			// Skip(3) drops "start", "stopped" and "result".
			Assert.Equal(new[] { "SCATTER", "pauseSpot", "next", "end" }, events.Skip(3));
		}

		[Fact]
		public void StoppingTheReelsLandsThemAtOnceAndReportsTheStopBeforeTheAnimationEnd() {
			var service = OpenView<FixedSpin>("FruitLines");
			var result = Spin(service, NoWin);
			view.show(result, SPIN_SPEED_SETTINGS.DEFAULT);
			EngineLoop.Run(0.2f);
			// Stopping all five reels 0.2 s in lands the result symbols at once.
			for (int i = 0; i < 5; i++) view.StopReelMovement(i);
			Assert.False(view.IsSpinAnimationInProgress());
			Assert.Equal(result.resultSet.getResultSymbolsIntRepresntation(), Symbols());
			// One frame at 30 per second delivers the rest; stopAvailable comes before stopped.
			EngineLoop.RunFrame(1f / 30);
			Assert.Equal(new[] { "start", "stopAvailable", "stopped", "result", "pauseSpot", "next", "end" }, events);
		}

		[Fact]
		public void ASpinShownWhileTheLastOnesLineWinsAreOnDropsItWithoutItsEnd() {
			var service = OpenView<FixedSpin>("FruitLines");
			view.show(Spin(service, LineWin), SPIN_SPEED_SETTINGS.QUICK);
			EngineLoop.Run(1.2f);
			Assert.True(view.IsDisplayingLineResults());
			view.show(Spin(service, NoWin), SPIN_SPEED_SETTINGS.QUICK);
			Assert.False(view.IsDisplayingLineResults());
			EngineLoop.Run(2f);
			// The first spin's events stop at pauseSpot; only the second spin gets next and end.
			Assert.Equal(new[] { "start", "stopped", "result", "pauseSpot", "start", "stopped", "result", "pauseSpot", "next", "end" }, events);
		}

		[Fact]
		public void TheSpecialWinsAreBuiltFromTheResultAsItStandsWhenTheirTurnComes() {
			var service = OpenView<FixedSpin>("FruitLines");
			service.sack = new FlyingSackGenerator.SackWin(2, SackWinType.SMALL);
			// Puts the player's score where this spin ends with a LEVEL_UP win.
			player.addScore(490);
			var wins = new List<IWin>();
			view.onWin += win => {
				wins.Add(win);
				// While the view waits at the bonus, the result is swapped for one that carries a
				// 300 bonus.
				if (win is BonusWin) view.changeSpinResult(service.addBonusToSpinResult(300));
			};
			// Each string is a reel, top to bottom: jackpots fill the top row, with scatters and
			// bonuses on the first three reels.
			var result = Spin(service, Board("J S B", "J S B", "J S B", "J 2 3", "4 5 6"));
			int bonusScore = result.bonusResult.bonusScore;
			view.show(result, SPIN_SPEED_SETTINGS.QUICK);
			EngineLoop.Run(3f);
			Assert.Equal(new[] { WIN_TYPE.JACKPOT, WIN_TYPE.BONUS, WIN_TYPE.FLYING_SACK, WIN_TYPE.SCATTER, WIN_TYPE.BIG_WIN, WIN_TYPE.LEVEL_UP },
				wins.Select(win => win.getWinType()));
			Assert.Equal(eJackpotType.REGULAR, ((JackpotWin)wins[0]).JackpotType);
			Assert.Equal(result.jackpotWin, wins[0].getWinAmount());
			Assert.Equal(bonusScore, ((BonusWin)wins[1]).getBonusScore());
			Assert.Equal(SackWinType.SMALL, ((FlyingSackWin)wins[2]).getSackWinType());
			Assert.Equal(50, wins[2].getWinAmount());
			Assert.Equal(10, wins[3].getWinAmount());
			// The big win counts the bonus paid while the view waited at it.
			Assert.Equal(result.jackpotWin + 300 * 2, wins[4].getWinAmount());
			Assert.Equal(result.levelUpAmount, wins[5].getWinAmount());
		}

		[Fact]
		public void AWinningSymbolWithASpriteAnimationPlaysItAndOnTheFirstReelItsSound() {
			var service = OpenView<FixedSpin>("FruitLines");
			// Places a wild on the first reel's middle row.
			view.show(Spin(service, Board("1 W 2", "3 8 4", "5 8 6", "7 1 3", "2 4 5")), SPIN_SPEED_SETTINGS.QUICK);
			EngineLoop.Run(1.2f);
			var wild = view.getReelSystem().reelsList[0].symbolList[1];
			Assert.True(wild.GetComponentInChildren<tk2dSpriteAnimator>().IsPlaying);
			// While the animator plays, the static sprite's object is hidden.
			Assert.False(wild.sprite.gameObject.activeSelf);
			Assert.True(Played(wild.GetComponentInChildren<SoundHolder>().sound.name));
		}

		[Fact]
		public void ALandingScatterPlaysItsStoppedEffectForASecondAndTheNthScatterItsNthSound() {
			var service = OpenView<FixedSpin>("FruitLines");
			// Scatters land on the first and third reels; the second one to land plays the sound
			// named "2".
			view.show(Spin(service, Board("S 1 2", "3 4 5", "6 S 7", "8 1 2", "3 4 5")), SPIN_SPEED_SETTINGS.DEFAULT);
			EngineLoop.Run(1.6f);
			var reels = view.getReelSystem().reelsList;
			Assert.NotNull(reels[2].GetComponentInChildren<ParticleSystem>());
			Assert.Null(reels[1].GetComponentInChildren<ParticleSystem>());
			Assert.True(Played("2"));
			EngineLoop.Run(1f);
			// The third reel's effect is gone one second later.
			Assert.Null(reels[2].GetComponentInChildren<ParticleSystem>());
		}

		[Fact]
		public void EachSideExperienceOfTheSpinBecomesAWinButCascadeDataDoesNot() {
			var service = OpenView<FixedCascade>("CandyCascade");
			// The three 8s on the first reel drive the symbol side bar to progress 3.
			service.board = Board("8 8 8", "1 2 3", "4 5 6", "7 1 2", "3 4 5");
			var wins = new List<SideExperienceWin>();
			view.onWin += win => wins.Add(win as SideExperienceWin);
			view.show(service.spin(1, 25), SPIN_SPEED_SETTINGS.QUICK);
			EngineLoop.Run(3f);
			var sideBar = Assert.Single(wins, win => win.data.type == SideExperienceDataType.SYMBOL_SIDE_BAR);
			Assert.Equal(3, ((SideExperienceResultData)sideBar.data).progress);
			Assert.DoesNotContain(wins, win => win == null || win.data.type == SideExperienceDataType.CASCADE_MACHINE);
		}

		[Fact]
		public void FollowUpSpinsAreShownUntilTheMachineEndsTheChain() {
			var service = OpenView<FixedCascade>("CandyCascade");
			service.board = Board("1 1 1", "1 2 3", "1 4 5", "6 7 2", "3 4 5");
			// Follow-ups are drawn while the service has one; after that, null ends the chain.
			nextSpin = () => service.hasFollowUpSpin() ? service.spin(1, 25) : null;
			view.show(service.spin(1, 25), SPIN_SPEED_SETTINGS.QUICK);
			EngineLoop.Run(30f);
			Assert.True(started.Count > 1);
			// "next" is asked once for each started spin, including the last, which gets null.
			Assert.Equal(started.Count, events.Count(e => e == "next"));
			Assert.Equal("end", events.Last());
			Assert.True(((CascadingSpinResult)started.Last()).isLastInSequence);
			Assert.Equal(started.Last().resultSet.getResultSymbolsIntRepresntation(), Symbols());
		}
	}
}
