using System.Linq;
using MelriRia;
using Start;
using UnityEngine;
using Xunit;

namespace Tests {

	/// <summary>The machine screen as a player plays it from the start: the player enters FruitLines from the lobby.</summary>
	public class MachineStageTests : GameTest {
		const int SCATTER = 8, BONUS = 9, WILD = 10, JACKPOT = 11;
		GameObject machine;

		/// <summary>Boots the game and enters FruitLines from the lobby; odds (symbol, weight) change its data before it starts.</summary>
		void Open(params int[] odds) {
			Host.Boot("Boot");
			var data = Resources.Load<GameObject>("FruitLines/Prefab/FruitLines").GetComponent<MachineSettings>().data;
			for (int i = 0; i < odds.Length; i += 2) data.SymbolOdds[odds[i]] = odds[i + 1];
			LobbyTests.Enter("FruitLines");
			machine = Stage("FruitLines");
		}

		/// <summary>Only the plain symbols land.</summary>
		void OpenPlain() { Open(SCATTER, 0, BONUS, 0, WILD, 0, JACKPOT, 0); }

		static GameObject Stage(string name) { return EngineLoop.SceneObjects().FirstOrDefault(g => g.name == name); }

		static long Number(string label) { return long.Parse(new string(Host.Text(label).Where(char.IsDigit).ToArray())); }

		/// <summary>The buttons a spin disables are back.</summary>
		static bool Idle() { return Host.Buttons().Any(b => b.EndsWith("PayTableButton")); }

		static float WaitIdle(float seconds = 10f) {
			float waited = 0;
			for (; !Idle() && waited < seconds; waited += Host.Frame) EngineLoop.RunFrame(Host.Frame);
			Assert.True(Idle(), "the spin never ended");
			Host.Wait(2f);
			return waited;
		}

		static float Spin() {
			Host.Tap("SpinButton");
			Assert.False(Idle());
			return WaitIdle();
		}

		[Fact]
		public void OpeningTheFirstMachineShowsItsSymbolsBalanceLevelBetAndJackpot() {
			Open();
			Host.Wait(1.5f);
			Assert.Equal(15, machine.GetComponentsInChildren<Symbol>().Count(s => !string.IsNullOrEmpty(s.sprite.spriteName)));
			Assert.Equal("50,000", Host.Text("BalanceLabel"));
			Assert.Equal("1", Host.Text("LevelLabel"));
			Assert.Equal("1", Host.Text("BetLabel"));
			Assert.Equal("25", Host.Text("TotalBetLabel"));
			Assert.True(Number("JackpotLabel") >= 1000000);
			Assert.Equal("FruitLines", AppEnvironment.instance.getStageName());
		}

		[Fact]
		public void ASpinTakesTheBetAndPaysItsLineWins() {
			OpenPlain();
			long win = 0;
			for (int spins = 1; win == 0 && spins < 10; spins++) {
				long before = AppEnvironment.instance.player.getBalance();
				Spin();
				win = Number("WinLabel");
				Assert.Equal(before - 25 + win, AppEnvironment.instance.player.getBalance());
				Assert.Equal(AppEnvironment.instance.player.getBalance(), Number("BalanceLabel"));
			}
			Assert.True(win > 0);
			Assert.Contains(Host.Buttons(), b => b.EndsWith("BetUpButton"));
		}

		[Fact]
		public void ASecondPressStopsTheReelsEarly() {
			OpenPlain();
			float full = Spin();
			Host.Tap("SpinButton");
			Host.Wait(0.3f);
			Host.Tap("SpinButton");
			Assert.True(WaitIdle() < full - 1f);
		}

		[Fact]
		public void BetButtonsMoveTheBetWithinTheLevelsBets() {
			OpenPlain();
			Host.Tap("BetUpButton");
			Assert.Equal("2", Host.Text("BetLabel"));
			Assert.Equal("50", Host.Text("TotalBetLabel"));
			Host.Tap("BetDownButton");
			Assert.Equal("1", Host.Text("BetLabel"));
			Assert.DoesNotContain(Host.Buttons(), b => b.EndsWith("BetDownButton"));
			long before = AppEnvironment.instance.player.getBalance();
			Host.Tap("MaxBetButton");
			Assert.Equal("3", Host.Text("BetLabel"));
			Assert.False(Idle());
			WaitIdle();
			Assert.Equal(before - 75 + Number("WinLabel"), AppEnvironment.instance.player.getBalance());
			Assert.DoesNotContain(Host.Buttons(), b => b.EndsWith("BetUpButton"));
		}

		[Fact]
		public void LinesButtonsChangeTheLinesPlayed() {
			OpenPlain();
			Host.Tap("LinesDownButton");
			Assert.Equal("24", Host.Text("LinesLabel"));
			Assert.Equal("24", Host.Text("TotalBetLabel"));
			Host.Tap("LinesButton");
			Host.Tap("LinesButton");
			Assert.Equal("1", Host.Text("LinesLabel"));
			long before = AppEnvironment.instance.player.getBalance();
			Spin();
			Assert.Equal(before - 1 + Number("WinLabel"), AppEnvironment.instance.player.getBalance());
		}

		[Fact]
		public void HoldingSpinStartsAutoSpinUntilAPress() {
			OpenPlain();
			long start = AppEnvironment.instance.player.getBalance();
			Host.Hold("SpinButton", 1.2f);
			Host.Wait(6f);
			Assert.True(start - AppEnvironment.instance.player.getBalance() + Number("WinLabel") >= 50, "at least two spins ran");
			Host.Tap("SpinButton");
			WaitIdle();
			long stopped = AppEnvironment.instance.player.getBalance();
			Host.Wait(5f);
			Assert.True(Idle());
			Assert.Equal(stopped, AppEnvironment.instance.player.getBalance());
		}

		[Fact]
		public void QuickSpinShortensTheSpin() {
			OpenPlain();
			float normal = Spin();
			Host.Tap("QuickSpinButton");
			Assert.True(Spin() < normal - 0.5f);
		}

		[Fact]
		public void AJackpotIsPaidThroughItsScreenAndStartsAgain() {
			Open(SCATTER, 0, BONUS, 0, WILD, 0, JACKPOT, 10000);
			Host.Wait(10f);
			long jackpot = Number("JackpotLabel");
			Assert.Equal(1000125, jackpot);
			Host.Tap("SpinButton");
			// Five jackpots on a line show the five-of-a-kind screen (2 s) first.
			Host.Wait(7f);
			Assert.Equal(jackpot, Number("JackpotWinScreen(Clone)/WinLabel"));
			Host.Wait(2f);
			Assert.InRange(Number("JackpotLabel"), 1000025, 1000075);
			CollectScreens();
			WaitIdle();
			Assert.Equal(50000 - 25 + jackpot, AppEnvironment.instance.player.getBalance());
			Assert.Equal(jackpot, Number("WinLabel"));
		}

		/// <summary>Collects every win screen up, one after another.</summary>
		static void CollectScreens() {
			string collect;
			while ((collect = Host.Buttons().FirstOrDefault(b => b.EndsWith("Screen(Clone)/CollectButton"))) != null) {
				Host.Tap(collect);
				Host.Wait(3f);
			}
		}

		/// <summary>A returning player one point short of level 2 spins and collects the level-up.</summary>
		void LevelUp() {
			PlayerPreferencesWriter.SetLong(GameData.SCORE_ENTRY_TAG, 499);
			PlayerPreferencesWriter.Save();
			OpenPlain();
			Host.Tap("SpinButton");
			Host.Wait(5f);
			Assert.Equal("2", Host.Text("LevelUpScreen(Clone)/LevelLabel"));
			CollectScreens();
			WaitIdle();
		}

		[Fact]
		public void LevellingUpPaysItsBonusAndUnlocksABet() {
			LevelUp();
			Assert.Equal("2", Host.Text("LevelLabel"));
			Assert.Equal(50000 - 25 + LevelComponent.getLevelUpBonus(1) + Number("WinLabel"), AppEnvironment.instance.player.getBalance());
			for (int i = 0; i < 3; i++) Host.Tap("BetUpButton");
			Assert.Equal("5", Host.Text("BetLabel"));
			Assert.DoesNotContain(Host.Buttons(), b => b.EndsWith("BetUpButton"));
		}

		[Fact]
		public void WildsStickDuringFreeSpins() {
			Open(SCATTER, 300, BONUS, 0, WILD, 100, JACKPOT, 0);
			Host.Tap("SpinButton");
			Host.Wait(5f);
			Host.Tap("WinScatterScreen(Clone)/CloseButton");
			Host.Wait(6f);
			var wilds = machine.GetComponent<Machine>().StickyWildSymbols;
			Assert.NotEmpty(wilds);
			var reels = machine.GetComponentInChildren<ReelSystem>().reelsList;
			foreach (var wild in wilds) {
				Assert.Equal(10, reels[(int)wild.Key.x].symbolList[(int)wild.Key.y].symbolIndex);
				Assert.NotNull(wild.Value.transform.Find("StickyWildAura"));
			}
		}

		[Fact]
		public void TheStageUnlockPopupAnnouncesTheNextMachine() {
			LevelUp();
			Assert.Equal("GemWays", Host.Text("StageUnlockPopup(Clone)/StageName"));
			Assert.True(LobbyPersistentData.instance.IsStageOpen("GemWays"));
			Host.Tap("StageUnlockPopup(Clone)/CloseButton");
			Host.Wait(1f);
			Assert.Null(Host.Text("StageUnlockPopup(Clone)/StageName"));
			Spin();
			Assert.Null(Host.Text("StageUnlockPopup(Clone)/StageName"));
		}

		[Fact]
		public void PlayingTheUnlockedMachineLeavesThisOne() {
			LevelUp();
			Host.Tap("StageUnlockPopup(Clone)/PlayButton");
			Host.Wait(2f);
			Assert.Null(Stage("FruitLines"));
			Assert.NotNull(Stage("GemWays"));
			Assert.Equal("FruitLines", AppEnvironment.instance.PreviousStageName);
			Assert.Equal("2", Host.Text("GemWays/MachineGUI(Clone)/TopBar/LevelGroup/LevelLabel"));
			Spin();
		}

		[Fact]
		public void TheJackpotRisesEveryTwoSeconds() {
			Open();
			Host.Wait(1.5f);
			long jackpot = Number("JackpotLabel");
			Host.Wait(4f);
			Assert.Equal(jackpot + 50, Number("JackpotLabel"));
		}
	}
}
