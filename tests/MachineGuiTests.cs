using System;
using System.Linq;
using MelriRia;
using Start;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests {

	/// <summary>The machine screen's own states (buttons, labels, counters, banners) as a player sees them from the start.</summary>
	public class MachineGuiTests : GameTest {
		const int SCATTER = 8, BONUS = 9, WILD = 10, JACKPOT = 11;

		/// <summary>Boots the game and enters FruitLines from the lobby; odds (symbol, weight) change its data before it starts.</summary>
		static void Open(params int[] odds) {
			Host.Boot("Boot");
			var data = Resources.Load<GameObject>("FruitLines/Prefab/FruitLines").GetComponent<MachineSettings>().data;
			for (int i = 0; i < odds.Length; i += 2) data.SymbolOdds[odds[i]] = odds[i + 1];
			LobbyTests.Enter("FruitLines");
		}

		static void OpenPlain() { Open(SCATTER, 0, BONUS, 0, WILD, 0, JACKPOT, 0); }

		/// <summary>Boots the game and enters the tag's machine from the lobby; odds change that machine's data.</summary>
		static void Open(string tag, params int[] odds) {
			UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Boot")).name = "Boot";
			var data = Resources.Load<GameObject>(tag + "/Prefab/" + tag).GetComponent<MachineSettings>().data;
			for (int i = 0; i < odds.Length; i += 2) data.SymbolOdds[odds[i]] = odds[i + 1];
			LobbyTests.Enter(tag);
		}

		static long Balance() { return AppEnvironment.instance.player.getBalance(); }

		static bool Has(string button) { return Host.Buttons().Any(b => b.EndsWith("/" + button)); }

		static void Returning(string entry, long value) {
			PlayerPreferencesWriter.SetLong(entry, value);
			PlayerPreferencesWriter.Save();
		}

		static void WaitIdle() {
			for (float t = 0; !Has("PayTableButton") && t < 15; t += Host.Frame) EngineLoop.RunFrame(Host.Frame);
			Assert.True(Has("PayTableButton"), "the spin never ended");
		}

		/// <summary>A returning player one point short of level 2 spins and collects the level-up.</summary>
		static void LevelUp() {
			Returning(GameData.SCORE_ENTRY_TAG, 499);
			OpenPlain();
			Host.Tap("SpinButton");
			Host.Wait(5f);
			Host.Tap("LevelUpScreen(Clone)/CollectButton");
			WaitIdle();
		}

		[Fact]
		public void TheButtonsLockWhileTheReelsSpinExceptSpinAndQuickSpin() {
			OpenPlain();
			Assert.False(Has("BetDownButton"));
			Assert.False(Has("LinesUpButton"));
			Host.Tap("SpinButton");
			foreach (var b in new[] { "BetUpButton", "MaxBetButton", "LinesDownButton", "StoreButton", "SettingsButton", "MoreGamesButton", "PayTableButton" })
				Assert.False(Has(b), b);
			Assert.True(Has("SpinButton") && Has("QuickSpinButton"));
			Assert.Equal("STOP", Host.Text("SpinLabel"));
			WaitIdle();
			Assert.Equal("SPIN", Host.Text("SpinLabel"));
			Assert.True(Has("BetUpButton") && Has("MaxBetButton") && Has("LinesDownButton") && Has("StoreButton") && Has("MoreGamesButton"));
		}

		[Fact]
		public void TheBetTurnsRedWhenTheBalanceCannotCoverIt() {
			Returning(GameData.BALANCE_ENTRY_TAG, 60);
			OpenPlain();
			var bet = GameObject.Find("BetLabel").GetComponent<TextMeshPro>();
			Color normal = bet.colorGradient.topLeft;
			Host.Tap("BetUpButton");
			Host.Tap("BetUpButton");
			Assert.Equal("75", Host.Text("TotalBetLabel"));
			Assert.Equal(Color.red, bet.colorGradient.topLeft);
			Host.Tap("BetDownButton");
			Assert.Equal(normal, bet.colorGradient.topLeft);
		}

		[Fact]
		public void ABetUnlockedByALevelUpSparklesUntilTheBetIsRaised() {
			LevelUp();
			Func<bool> sparkles = () => GameObject.Find("SparklesOnThreeStarEffectPrefab(Clone)") != null;
			Assert.True(sparkles());
			Host.Tap("BetUpButton");
			Host.Wait(0.1f);
			Assert.False(sparkles());
		}

		[Fact]
		public void AutoSpinTurnsTheSpinButtonIntoAStopButton() {
			OpenPlain();
			var particles = GameObject.Find("AutoSpinParticles").GetComponent<ParticleSystem>();
			Host.Hold("SpinButton", 1.2f);
			Assert.Equal("STOP", Host.Text("SpinLabel"));
			Assert.Equal("", Host.Text("AutoLabel"));
			Assert.True(particles.isPlaying);
			Host.Tap("SpinButton");
			Assert.Equal("SPIN", Host.Text("SpinLabel"));
			Assert.Equal("AUTO", Host.Text("AutoLabel"));
			Assert.False(particles.isPlaying);
		}

		[Fact]
		public void FreeSpinsReplaceTheSpinButtonWithACounterThatShowsAddedSpins() {
			Open(SCATTER, 120, BONUS, 0, WILD, 0, JACKPOT, 0);
			Host.Tap("SpinButton");
			Host.Wait(5f);
			Host.Tap("WinScatterScreen(Clone)/CloseButton");
			Host.Wait(0.5f);
			Assert.False(Has("SpinButton"));
			int left = int.Parse(Host.Text("FreeSpinsAmount"));
			Assert.True(left > 0);
			string added = null;
			for (float t = 0; added == null && t < 60; t += Host.Frame) {
				EngineLoop.RunFrame(Host.Frame);
				added = Host.Text("PointsTween(Clone)");
			}
			Assert.Equal("+5", added);
		}

		[Fact]
		public void ProgressiveTiersShowWhetherTheBetQualifies() {
			LevelUp();
			Host.Wait(2f);
			Host.Tap("StageUnlockPopup(Clone)/PlayButton");
			Host.Wait(2f);
			Assert.Equal("QUALIFIED", Host.Text("BronzeJackpot/QualifiedBanner/BannerLabel"));
			Assert.Null(Host.Text("SilverJackpot/QualifiedBanner/BannerLabel"));
			for (int i = 0; i < 3; i++) Host.Tap("BetUpButton");
			Assert.Equal("5", Host.Text("BetLabel"));
			Assert.Equal("QUALIFIED", Host.Text("SilverJackpot/QualifiedBanner/BannerLabel"));
			Host.Tap("GoldJackpot");
			Assert.Equal("BET MORE TO QUALIFY", Host.Text("GoldJackpot/UnqualifiedBanner/BannerLabel"));
			Host.Wait(6f);
			Assert.DoesNotContain(Host.Texts(), t => t.Key.Contains("Banner"));
		}

		[Fact]
		public void CollectingTheGiftCountsItIntoTheBalanceAndShowsTheWait() {
			GameConfig.data.HAS_LOBBY = false; // a game without a lobby opens on the machine, which runs the collect itself
			GameConfig.data.FIRST_STAGE = "FruitLines";
			UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Boot")).name = "Boot";
			Host.Wait(1f);
			Assert.Equal("COLLECT", Host.Text("CollectCaption"));
			Host.Tap("CollectButton");
			Assert.NotNull(GameObject.Find("Coin"));
			Host.Wait(2.5f);
			Assert.Equal("51,000", Host.Text("BalanceLabel"));
			Assert.Null(GameObject.Find("Coin"));
			Assert.StartsWith("00:59:", Host.Text("CollectTimeLabel"));
			Host.Tap("SpinButton");
			WaitIdle();
			Assert.False(Has("CollectButton"));
		}

		[Fact]
		public void TheVerticalAutoSpinButtonTurnsAutoSpinOnAndOff() {
			Open("CardMatch");
			var particles = GameObject.Find("AutoSpinParticles").GetComponent<ParticleSystem>();
			var sprite = Host.Button("AutoSpinButton").GetComponent<tk2dSprite>();
			long start = Balance();
			Host.Tap("AutoSpinButton");
			Assert.True(particles.isPlaying);
			Assert.Equal("Auto Spin Button Down", sprite.spriteName);
			Host.Wait(6f);
			Assert.True(start - Balance() + long.Parse(Host.Text("WinLabel").Replace(",", "")) >= 50, "at least two spins ran");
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
			Assert.Equal(stopped - 25, Balance());
		}

		[Fact]
		public void TheBonanzaSpinButtonSpinsAndItsQuickToggleShortensTheReels() {
			Open("ClassicSevens");
			Func<float> reels = () => {
				Host.Tap("SpinButton");
				float t = 0;
				for (; Has("SpinButton") && !Has("PayTableButton") && t < 10; t += Host.Frame) EngineLoop.RunFrame(Host.Frame);
				WaitIdle();
				return t;
			};
			long start = Balance();
			float normal = reels();
			Assert.NotEqual(start, Balance());
			Host.Tap("QuickSpinButton");
			Assert.True(reels() < normal * 0.7f);
		}

		[Fact]
		public void AutoSpinOnAClassicMachineKeepsTheStopCaptionWhenTheReelsLand() {
			Open("ClassicSevens");
			var caption = Host.Button("SpinButton").GetComponent<tk2dSprite>();
			Host.Hold("SpinButton", 1.2f);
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
			Open("CandyCascade", SCATTER, 40);
			Host.Tap("SpinButton");
			Host.Wait(7f);
			string awarded = Host.Text("WinScatterScreen(Clone)/FreeSpinsLabel");
			Host.Tap("WinScatterScreen(Clone)/CloseButton");
			Assert.False(Has("SpinButton"));
			var counts = new System.Collections.Generic.List<string> { Host.Text("FreeSpinsContainerBonanza(Clone)/FreeSpinsAmount") };
			for (float t = 0; counts.Count < 4 && t < 30; t += Host.Frame) {
				EngineLoop.RunFrame(Host.Frame);
				string count = Host.Text("FreeSpinsContainerBonanza(Clone)/FreeSpinsAmount");
				if (count != counts.Last()) counts.Add(count);
			}
			Assert.Equal(new[] { awarded, "7", "6", "10" }, counts);
			Assert.Equal("+5", Host.Text("FreeSpinsContainerBonanza(Clone)/FreeSpinsAmount/PointsTween(Clone)"));
		}
	}
}
