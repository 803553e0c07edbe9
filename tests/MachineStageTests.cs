/*
 * Enters a machine with Play, optionally with Plain or Weights reel settings, then taps, holds and
 * waits through Host and checks label texts, Balance and Idle. Spin taps once, times the reels
 * with WaitIdle and waits 2 s more; tests compare its times to check stopping early and quick
 * spin. Balances are checked as the balance before, minus the total bet, plus the WinLabel number.
 * The total bet is the bet times the lines played. Several tests run on the 50,000 starting
 * balance.
 */
namespace Tests {

	/// <summary>The machine screen as a player plays it from the start, entering the machine from the lobby: its buttons,
	/// labels and counters.</summary>
	public class MachineStageTests : GameTest {
		/// <summary>Spins and plays until the spin and its line wins are done; returns the time the reels took.</summary>
		static float Spin() {
			Host.Tap("SpinButton");
			// Checks that the tap started a spin, so the time WaitIdle returns belongs to this
			// spin.
			Assert.False(Idle());
			float reels = WaitIdle();
			Host.Wait(2f);
			return reels;
		}

		[Fact]
		public void TheFirstMachinesTileOpensItShowingItsSymbolsBalanceLevelBetAndJackpot() {
			var machine = Play("FruitLines");
			Host.Wait(1.5f);
			Assert.Null(Stage("Lobby"));
			Assert.Equal("FruitLines", AppEnvironment.instance.getStageName());
			// Counts only symbols whose sprite name is set; fifteen must show once the machine is
			// open.
			Assert.Equal(15, machine.GetComponentsInChildren<Symbol>().Count(s => !string.IsNullOrEmpty(s.sprite.spriteName)));
			Assert.Equal("50,000", Host.Text("BalanceLabel"));
			Assert.Equal("1", Host.Text("LevelLabel"));
			Assert.Equal("1", Host.Text("BetLabel"));
			// The total bet is the bet times the lines: 1 × 25 = 25.
			Assert.Equal("25", Host.Text("TotalBetLabel"));
			// Only a lower bound is checked, because the jackpot keeps growing while the test
			// waits.
			Assert.True(Number("JackpotLabel") >= 1000000);
		}

		[Fact]
		public void ASpinLocksTheButtonsButSpinTakesTheBetAndPaysItsLineWins() {
			Play("FruitLines", Plain);
			Assert.False(Has("BetDownButton"));
			Assert.False(Has("LinesUpButton"));
			long win = 0;
			// Spins until some spin wins, at most nine times (spins runs from 1 to 9).
			for (int spins = 1; win == 0 && spins < 10; spins++) {
				long before = Balance();
				Host.Tap("SpinButton");
				// While the reels turn, each of these buttons is hidden; the message names the one
				// that failed.
				foreach (var b in new[] { "BetUpButton", "MaxBetButton", "LinesDownButton", "StoreButton", "SettingsButton", "MoreGamesButton", "PayTableButton" })
					Assert.False(Has(b), b);
				Assert.True(Has("SpinButton") && Has("QuickSpinButton"));
				Assert.Equal("STOP", Host.Text("SpinLabel"));
				WaitIdle();
				Host.Wait(2f);
				Assert.Equal("SPIN", Host.Text("SpinLabel"));
				win = Number("WinLabel");
				// For example, 50,000 before, with a 10-coin line win, gives 50,000 − 25 + 10 =
				// 49,985.
				Assert.Equal(before - 25 + win, Balance());
				Assert.Equal(Balance(), Number("BalanceLabel"));
			}
			Assert.True(win > 0);
			// Once idle, the bet, lines, store and more-games buttons are back.
			Assert.True(Has("BetUpButton") && Has("MaxBetButton") && Has("LinesDownButton") && Has("StoreButton") && Has("MoreGamesButton"));
		}

		[Fact]
		public void ASecondPressStopsTheReelsEarly() {
			Play("FruitLines", Plain);
			// A full spin is timed first as the baseline; a second press 0.3 s into the next spin
			// must save more than a second.
			float full = Spin();
			Host.Tap("SpinButton");
			Host.Wait(0.3f);
			Host.Tap("SpinButton");
			Assert.True(WaitIdle() < full - 1f);
		}

		[Fact]
		public void BetAndLinesButtonsSetTheBetWithinTheLevelsBetsAndTheLinesPlayed() {
			Play("FruitLines", Plain);
			Host.Tap("BetUpButton");
			Assert.Equal("2", Host.Text("BetLabel"));
			// Bet 2 on 25 lines: 2 × 25 = 50.
			Assert.Equal("50", Host.Text("TotalBetLabel"));
			Host.Tap("BetDownButton");
			Assert.Equal("1", Host.Text("BetLabel"));
			// Bet 1 is the lowest, so the down button hides.
			Assert.False(Has("BetDownButton"));
			Host.Tap("LinesDownButton");
			Assert.Equal("24", Host.Text("LinesLabel"));
			// Bet 1 on 24 lines gives a total of 24.
			Assert.Equal("24", Host.Text("TotalBetLabel"));
			Host.Tap("LinesButton");
			Host.Tap("LinesButton");
			Assert.Equal("1", Host.Text("LinesLabel"));
			long before = Balance();
			// Max bet sets the bet and spins at once, so the machine is busy straight after the
			// tap.
			Host.Tap("MaxBetButton");
			Assert.Equal("3", Host.Text("BetLabel"));
			Assert.False(Idle());
			WaitIdle();
			Host.Wait(2f);
			// Bet 3 on the single line played costs 3.
			Assert.Equal(before - 3 + Number("WinLabel"), Balance());
			// Bet 3 is the highest at level 1, so the up button hides.
			Assert.False(Has("BetUpButton"));
		}

		[Fact]
		public void HoldingSpinStartsAutoSpinUntilAPress() {
			Play("FruitLines", Plain);
			var particles = GameObject.Find("AutoSpinParticles").GetComponent<ParticleSystem>();
			long start = Balance();
			// A 1.2 s hold starts auto spin: the caption reads STOP, the AUTO label empties and
			// the particles play.
			Host.Hold("SpinButton", 1.2f);
			Assert.Equal("STOP", Host.Text("SpinLabel"));
			Assert.Equal("", Host.Text("AutoLabel"));
			Assert.True(particles.isPlaying);
			Host.Wait(6f);
			// WinLabel holds only the last win. For example, two spins at 25 that leave 49,960
			// with a last win of 10 give 50,000 − 49,960 + 10 = 50.
			Assert.True(start - Balance() + Number("WinLabel") >= 50, "at least two spins ran");
			Host.Tap("SpinButton");
			Assert.Equal("SPIN", Host.Text("SpinLabel"));
			Assert.Equal("AUTO", Host.Text("AutoLabel"));
			Assert.False(particles.isPlaying);
			WaitIdle();
			// After the stopping tap, the current spin finishes and no more follow: the balance
			// stays put for 5 s.
			long stopped = Balance();
			Host.Wait(5f);
			Assert.True(Idle());
			Assert.Equal(stopped, Balance());
		}

		[Fact]
		public void QuickSpinShortensTheSpin() {
			Play("FruitLines", Plain);
			float normal = Spin();
			Host.Tap("QuickSpinButton");
			// Quick spin must be more than half a second faster than the spin timed before it was
			// turned on.
			Assert.True(Spin() < normal - 0.5f);
		}

		/// <summary>The jackpot ticks up 25 every two seconds; won, it starts again.</summary>
		[Fact]
		public void AJackpotIsPaidThroughItsScreenAndStartsAgain() {
			// Scatters, bonuses and wilds are weighted out and jackpots weighted up, so the first
			// spin lines up jackpots.
			Play("FruitLines", Weights(SCATTER, 0, BONUS, 0, WILD, 0, JACKPOT, 10000));
			Host.Wait(10f);
			long jackpot = Number("JackpotLabel");
			// By the test summary's rate, 10 s gives five ticks: 1,000,000 + 5 × 25 = 1,000,125.
			Assert.Equal(1000125, jackpot);
			Host.Tap("SpinButton");
			// Five jackpots on a line show the five-of-a-kind screen (2 s) first.
			Host.Wait(7f);
			Assert.Equal(jackpot, Number("JackpotWinScreen(Clone)/WinLabel"));
			Host.Wait(2f);
			// After the win the jackpot starts again, one to three ticks along (1,000,025 to
			// 1,000,075).
			Assert.InRange(Number("JackpotLabel"), 1000025, 1000075);
			WaitIdle();
			Host.Wait(2f);
			// The starting 50,000, less the 25 bet, plus the jackpot paid.
			Assert.Equal(50000 - 25 + jackpot, Balance());
			Assert.Equal(jackpot, Number("WinLabel"));
		}

		[Fact]
		public void LevellingUpPaysItsBonusAndUnlocksABetThatSparklesUntilRaised() {
			LevelUp();
			Assert.Equal("2", Host.Text("LevelLabel"));
			// The balance adds the bonus for leaving level 1 on top of the spin's own win.
			Assert.Equal(50000 - 25 + LevelComponent.getLevelUpBonus(1) + Number("WinLabel"), Balance());
			Func<bool> sparkles = () => GameObject.Find("SparklesOnThreeStarEffectPrefab(Clone)") != null;
			Assert.True(sparkles());
			// Three taps take the bet from 1 to 5, the highest at level 2, since the up button
			// then hides.
			for (int i = 0; i < 3; i++) Host.Tap("BetUpButton");
			Assert.Equal("5", Host.Text("BetLabel"));
			Assert.False(Has("BetUpButton"));
			Host.Wait(0.1f);
			// Raising the bet to the new top ends the sparkles within a tenth of a second.
			Assert.False(sparkles());
		}

		[Fact]
		public void WildsStickDuringFreeSpins() {
			// Heavy scatter weight makes the paid spin open free spins; the wild weight gives the
			// free spins wilds to stick.
			var machine = Play("FruitLines", Weights(SCATTER, 300, BONUS, 0, WILD, 100, JACKPOT, 0));
			Host.Tap("SpinButton");
			Host.Wait(5f);
			Host.Tap("WinScatterScreen(Clone)/CloseButton");
			Host.Wait(6f);
			var wilds = machine.GetComponent<Machine>().StickyWildSymbols;
			Assert.NotEmpty(wilds);
			var reels = machine.GetComponentInChildren<ReelSystem>().reelsList;
			foreach (var wild in wilds) {
				// Each key holds the reel in x and the row in y; the symbol there must be WILD and
				// carry its aura child.
				Assert.Equal(WILD, reels[(int)wild.Key.x].symbolList[(int)wild.Key.y].symbolIndex);
				Assert.NotNull(wild.Value.transform.Find("StickyWildAura"));
			}
		}

		[Fact]
		public void CollectingTheGiftCountsItIntoTheBalanceAndShowsTheWait() {
			Play("FruitLines", Plain);
			// A gift is due when the machine opens.
			Assert.Equal("COLLECT", Host.Text("CollectCaption"));
			Host.Tap("SpinButton");
			WaitIdle();
			// Due coins stay collectable after a spin.
			Assert.True(Has("CollectButton"));
			long before = Balance();
			Host.Tap("CollectButton");
			Assert.NotNull(GameObject.Find("Coin"));
			Host.Wait(2.5f);
			// The 1,000 coins are counted into the balance label within the 2.5 s that the coin
			// animation lasts.
			Assert.Equal(before + 1000, Number("BalanceLabel"));
			Assert.Null(GameObject.Find("Coin"));
			// The next gift is under an hour away, so the timer reads 00:59:.
			Assert.StartsWith("00:59:", Host.Text("CollectTimeLabel"));
			Host.Tap("SpinButton");
			WaitIdle();
			// Once the gift is collected, the button is gone after the next spin.
			Assert.False(Has("CollectButton"));
		}

		[Fact]
		public void TheVerticalAutoSpinButtonTurnsAutoSpinOnAndOff() {
			Play("CardMatch");
			var particles = GameObject.Find("AutoSpinParticles").GetComponent<ParticleSystem>();
			var sprite = Host.Button("AutoSpinButton").GetComponent<tk2dSprite>();
			long start = Balance();
			Host.Tap("AutoSpinButton");
			Assert.True(particles.isPlaying);
			// The button's sprite shows its pressed state while auto spin runs, and goes back when
			// auto spin is turned off.
			Assert.Equal("Auto Spin Button Down", sprite.spriteName);
			Host.Wait(6f);
			Assert.True(start - Balance() + Number("WinLabel") >= 50, "at least two spins ran");
			Host.Tap("AutoSpinButton");
			Assert.False(particles.isPlaying);
			Assert.Equal("Auto Spin Button", sprite.spriteName);
			// A second press while the last spin runs only stops its reels.
			Host.Tap("AutoSpinButton");
			WaitIdle();
			Assert.False(particles.isPlaying);
			long stopped = Balance();
			Host.Wait(3f);
			Assert.Equal(stopped, Balance());
			Host.Tap("SpinButton");
			WaitIdle();
			// A plain spin after auto spin ends costs 25 and pays its win, as usual.
			Assert.Equal(stopped - 25 + Number("WinLabel"), Balance());
		}

		[Fact]
		public void TheBonanzaSpinButtonSpinsItsQuickToggleShortensTheReelsAndAutoSpinKeepsItsStopCaption() {
			Play("ClassicSevens");
			Func<float> reels = () => {
				Host.Tap("SpinButton");
				// The reels' time is when the spin button hides or the machine goes idle, with 10
				// s at most.
				float t = RunUntil(() => !Has("SpinButton") || Idle(), 10f);
				WaitIdle();
				return t;
			};
			long start = Balance();
			float normal = reels();
			Assert.NotEqual(start, Balance());
			Host.Tap("QuickSpinButton");
			// For example, a normal spin of 3 s must drop below 2.1 s.
			Assert.True(reels() < normal * 0.7f);
			var caption = Host.Button("SpinButton").GetComponent<tk2dSprite>();
			Host.Hold("SpinButton", 1.2f);
			// Every frame for 4 s, through each auto spin, the caption stays STOP.
			for (float t = 0; t < 4; t += Host.Frame) {
				EngineLoop.RunFrame(Host.Frame);
				Assert.Equal("STOP", caption.spriteName);
			}
			Host.Tap("SpinButton");
			WaitIdle();
			Assert.Equal("SPIN", caption.spriteName);
		}

		[Fact]
		public void TheThemedFreeSpinsContainerCountsTheFreeSpinsDown() {
			Play("CandyCascade", Weights(SCATTER, 40));
			Host.Tap("SpinButton");
			Host.Wait(7f);
			string awarded = Host.Text("WinScatterScreen(Clone)/FreeSpinsLabel");
			Host.Tap("WinScatterScreen(Clone)/CloseButton");
			Assert.False(Has("SpinButton"));
			var counts = new List<string> { Host.Text("FreeSpinsContainerBonanza(Clone)/FreeSpinsAmount") };
			// Records each change of the counter, until four values are seen or 30 s pass.
			for (float t = 0; counts.Count < 4 && t < 30; t += Host.Frame) {
				EngineLoop.RunFrame(Host.Frame);
				string count = Host.Text("FreeSpinsContainerBonanza(Clone)/FreeSpinsAmount");
				if (count != counts.Last()) counts.Add(count);
			}
			// The awarded count, then two spins used, then a jump to 10 that comes with the +5
			// tween.
			Assert.Equal(new[] { awarded, "7", "6", "10" }, counts);
			Assert.Equal("+5", Host.Text("FreeSpinsContainerBonanza(Clone)/FreeSpinsAmount/PointsTween(Clone)"));
		}
	}
}
