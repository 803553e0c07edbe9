using System;
using System.IO;
using System.Linq;
using MelriRia;
using Start;
using UnityEngine;
using Xunit;

namespace Tests {

	/// <summary>The machine's win screens as a player meets them from the start, the odds coming from the game server.</summary>
	public class MachineWinTests : GameTest {
		const string Plain = """{"NORMAL_1": 30, "NORMAL_2": 28, "NORMAL_3": 26, "NORMAL_4": 24, "NORMAL_5": 20, "NORMAL_6": 18}""";
		/// <summary>A scatter on each of the first three reels (one special a reel at most), then plain reels.</summary>
		const string Scatters = """{"SCATTER": 1000, "NORMAL_1": 1}, {"SCATTER": 1000, "NORMAL_1": 1}, {"SCATTER": 1000, "NORMAL_1": 1}, """ + Plain;
		const string NoSack = """{"c57351": 0, "c57360": 0, "c57377": 0, "c57390": 0, "c57403": 0, "c57428": 0, "c57461": 0, "c57490": 0}""";
		GameServer.Server server;
		GameObject machine;

		/// <summary>Odds for every machine: regular, free-spin and (for the first spins) overriding reel weights, the sack and
		/// side-experience odds.</summary>
		static string Odds(string regular, string free = Plain, string overriding = Plain, int overridingSpins = 0, string sack = NoSack, string sides = "{}") {
			string type(string name, int spins, string reels) {
				return "{\"type\": \"" + name + "\", \"spins\": " + spins + ", \"reels\": [" + reels + "], \"sack\": " + sack + "}";
			}
			return "{\"sets\": [{\"id\": \"test\", \"when\": {}, \"types\": [" + type("RegularSpinsOdds", 0, regular) + ", "
				+ type("FreeSpinsOdds", 0, free) + ", " + type("OverridingOdds", overridingSpins, overriding) + "]}], \"sideExperiences\": " + sides + "}";
		}

		/// <summary>Starts the server on these odds, then the game, entering the tag's machine (whose data configure may change) from the lobby.</summary>
		void Open(string odds, string tag = "FruitLines", Action<MachineSettingsData> configure = null) {
			string data = Path.Combine(prefsDir, "server");
			Directory.CreateDirectory(data);
			File.Copy(Path.Combine(AppContext.BaseDirectory, "Data", "promo.json"), Path.Combine(data, "promo.json"));
			File.WriteAllText(Path.Combine(data, "odds.json"), odds);
			server = GameServer.Server.Start(0, data);
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.url);
			if (configure != null) configure(Resources.Load<GameObject>(tag + "/Prefab/" + tag).GetComponent<MachineSettings>().data);
			UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Boot")).name = "Boot";
			LobbyTests.Enter(tag);
			machine = EngineLoop.SceneObjects().First(g => g.name == tag);
		}

		public override void Dispose() {
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
			server.Stop();
			base.Dispose();
		}

		/// <summary>The sack odds: a small or a big (diamond) sack on every spin, worth amount.</summary>
		static string Sack(bool big, int amount) {
			return "{\"c57351\": " + (big ? 0 : 100) + ", \"c57360\": 0, \"c57377\": " + amount + ", \"c57390\": " + amount
				+ ", \"c57403\": " + (big ? 100 : 0) + ", \"c57428\": 0, \"c57461\": " + amount + ", \"c57490\": " + amount + "}";
		}

		/// <summary>Runs frames until the named button shows.</summary>
		static void WaitFor(string button, float seconds = 10f) {
			for (float waited = 0; !Host.Buttons().Any(b => b.EndsWith(button)) && waited < seconds; waited += Host.Frame) EngineLoop.RunFrame(Host.Frame);
			Assert.Contains(Host.Buttons(), b => b.EndsWith(button));
		}

		static long Number(string label) { return long.Parse(new string(Host.Text(label).Where(char.IsDigit).ToArray())); }

		static long Balance() { return AppEnvironment.instance.player.getBalance(); }

		static bool Idle() { return Host.Buttons().Any(b => b.EndsWith("PayTableButton")); }

		/// <summary>Plays until the spin ends, collecting the win screens that come up on the way; each frame is shown to look.</summary>
		static void WaitIdle(Action look = null, float seconds = 120f) {
			for (float waited = 0; !Idle() && waited < seconds; waited += Host.Frame) {
				EngineLoop.RunFrame(Host.Frame);
				if (look != null) look();
				string collect = Host.Buttons().FirstOrDefault(b => b.EndsWith("Screen(Clone)/CollectButton") || b.EndsWith("Screen(Clone)/CloseButton"));
				if (collect != null) Host.Tap(collect);
			}
			Assert.True(Idle(), "the spin never ended\n" + Host.Screen());
		}

		[Fact]
		public void AScatterOpensFreeSpinsThatRetriggerAndChangeTheBackground() {
			// Three scatters on the paid spin, and on the first spin after each odds poll (every 8 spins).
			Open(Odds(Plain, overriding: Scatters, overridingSpins: 1));
			var background = machine.transform.Find("Background/BG").GetComponent<SpriteRenderer>();
			string normal = background.sprite.name;
			Host.Tap("SpinButton");
			Host.Wait(6f);
			string awarded = Host.Text("WinScatterScreen(Clone)/FreeSpinsLabel");
			Host.Tap("WinScatterScreen(Clone)/CloseButton");
			Assert.Equal(awarded, Host.Text("FreeSpinsAmount"));
			Assert.NotEqual(normal, background.sprite.name);
			// A scatter while spins are left adds spins without a screen; one on the last free spin opens a new run.
			int last = int.Parse(awarded), retriggered = 0;
			bool screen = false;
			WaitIdle(() => {
				int left;
				screen |= Host.Text("WinScatterScreen(Clone)/FreeSpinsLabel") != null;
				if (int.TryParse(Host.Text("FreeSpinsAmount"), out left) && left != last) {
					if (left > last && !screen) retriggered++;
					screen = false;
					last = left;
				}
			});
			Assert.True(retriggered > 0);
			Assert.Equal(normal, background.sprite.name);
			Assert.Null(Host.Text("FreeSpinsAmount"));
		}

		[Fact]
		public void ABonusWinPlaysTheMachinesBonusAndPaysItOnTheBonusWinScreen() {
			const string bonus = """{"BONUS": 1000, "NORMAL_1": 1}""";
			Open(Odds(bonus + ", " + bonus + ", " + bonus + ", " + Plain), "GemWays");
			Host.Tap("SpinButton");
			WaitFor("VaultBonus(Clone)/StartLayer/GoButton");
			Host.Tap("VaultBonus(Clone)/StartLayer/GoButton");
			WaitFor("WinBonusScreen(Clone)/CollectButton", 40f);
			long paid = Number("WinBonusScreen(Clone)/WinLabel");
			Assert.True(paid > 0);
			long shown = Number("WinLabel");
			Host.Tap("WinBonusScreen(Clone)/CollectButton");
			WaitIdle();
			Assert.Equal(shown + paid, Number("WinLabel"));
			Assert.Equal(50000 - 25 + shown + paid, Balance());
		}

		[Fact]
		public void ABigWinShowsOnItsScreenUntilCollected() {
			Open(Odds("""{"NORMAL_6": 20, "NORMAL_1": 1}"""));
			Host.Tap("SpinButton");
			WaitFor("UltraWinScreen(Clone)/CollectButton");
			long shown = Number("UltraWinScreen(Clone)/WinLabel");
			Host.Wait(3f);
			Assert.False(Idle());
			Host.Tap("UltraWinScreen(Clone)/CollectButton");
			WaitIdle();
			Assert.Equal(shown, Number("WinLabel"));
			Assert.Equal(50000 - 25 + shown, Balance());
		}

		[Fact]
		public void FiveOfAKindShowsItsScreenBeforeTheOtherWins() {
			Open(Odds("""{"NORMAL_1": 1}"""));
			Host.Tap("SpinButton");
			for (float waited = 0; machine.transform.Find("FiveOfAKindScreen(Clone)") == null && waited < 10f; waited += Host.Frame) EngineLoop.RunFrame(Host.Frame);
			Host.Wait(1.5f);
			Assert.NotNull(machine.transform.Find("FiveOfAKindScreen(Clone)"));
			Assert.Null(Host.Text("UltraWinScreen(Clone)/WinLabel"));
			Host.Wait(1f);
			Assert.Null(machine.transform.Find("FiveOfAKindScreen(Clone)"));
			WaitIdle();
		}

		[Fact]
		public void TheLineWinCountsUpIntoTheWinLabel() {
			Open(Odds("""{"NORMAL_1": 100, "NORMAL_2": 1}"""));
			Host.Tap("SpinButton");
			for (float waited = 0; Host.Text("LineWinGain(Clone)") == null && waited < 10f; waited += Host.Frame) EngineLoop.RunFrame(Host.Frame);
			long win = Number("LineWinGain(Clone)");
			Host.Wait(0.5f);
			Assert.InRange(Number("WinLabel"), 1, win - 1);
			Host.Wait(0.6f);
			Assert.Equal(win, Number("WinLabel"));
			Assert.Null(Host.Text("LineWinGain(Clone)"));
			WaitIdle();
		}

		[Fact]
		public void StarsCarryTheSpinsExperienceToTheLevelBar() {
			Open(Odds(Plain));
			string score = Host.Text("ScoreLabel");
			Host.Tap("SpinButton");
			Host.Wait(0.5f);
			Assert.InRange(EngineLoop.SceneObjects().Count(g => g.GetComponent<ExperienceGainStar>() != null), 1, 4);
			Assert.Equal(score, Host.Text("ScoreLabel"));
			Host.Wait(2.5f);
			Assert.DoesNotContain(EngineLoop.SceneObjects(), g => g.GetComponent<ExperienceGainStar>() != null);
			Assert.NotEqual(score, Host.Text("ScoreLabel"));
		}

		[Fact]
		public void TheProgressiveJackpotsPanelShowsEachTierAndAsksForItsBet() {
			PlayerPreferencesWriter.SetInt(GameData.LEVEL_ENTRY_TAG, 3);
			PlayerPreferencesWriter.Save();
			Open(Odds(Plain), "GemWays");
			Assert.Equal("10", Host.Text("ProgressiveJackpot(Clone)/GOLD/MinimumBet"));
			Assert.Equal("5", Host.Text("ProgressiveJackpot(Clone)/GOLD/Matches"));
			long gold = Number("ProgressiveJackpot(Clone)/GOLD/Amount");
			Host.Wait(1f);
			Assert.True(Number("ProgressiveJackpot(Clone)/GOLD/Amount") > gold);
			Host.Tap("ProgressiveJackpot(Clone)/GOLD/BetButton");
			Assert.Equal("10", Host.Text("BetLabel"));
		}

		[Fact]
		public void ACaughtSackPaysItsCoins() {
			Open(Odds(Plain, sack: Sack(false, 4)));
			Host.Tap("SpinButton");
			WaitFor("FlyingSack(Clone)/Sack");
			Host.Wait(0.5f);
			long before = Balance();
			Host.Tap("FlyingSack(Clone)/Sack");
			long caught = Number("FlyingSack(Clone)/ScoreLabel");
			Assert.True(caught > 0);
			WaitIdle();
			Assert.Null(Host.Text("FlyingSack(Clone)/ScoreLabel"));
			Assert.Equal(before + caught, Balance());
		}

		[Fact]
		public void TheBigSacksLanternsPayTheShareCaught() {
			Open(Odds(Plain, sack: Sack(true, 30)));
			Host.Tap("SpinButton");
			WaitFor("BigFlyingSack(Clone)/Lantern1/Body");
			long before = Balance();
			Host.Tap("BigFlyingSack(Clone)/Lantern1/Body");
			long caught = Number("BigFlyingSack(Clone)/Lantern1/Score");
			Assert.True(caught > 0);
			WaitIdle();
			Assert.Null(Host.Text("BigFlyingSack(Clone)/Lantern1/Score"));
			Assert.Equal(before + caught, Balance());
		}

		/// <summary>Each side experience in a machine that ships it; no machine ships expanded wilds, so FruitLines' data turns them on.</summary>
		[Theory]
		[InlineData("BurstingBlocks", "PUZZLE", "PuzzleSideExperience", "^1/9$", false)]
		[InlineData("BurstingBlocks", "WILD_DRAGON", "WildDragonSideExperience", "^3$", false)]
		[InlineData("FruitLines", "EXPANDED_WILD", "WildExpandedSideExperience", "^[1-9][0-9]*$", false)]
		[InlineData("CandyCascade", "WILD_MULTIPLIER", "WildMultiplierSideExperience", "^x[2-5]$", true)]
		[InlineData("TileMatchCascade", "MATCH_ANY", "MatchAnySideExperience", "^NORMAL_[1-8]$", false)]
		[InlineData("CandyCascade", "SYMBOL_SIDE_BAR", "SymbolSideBarSideExperience", "^1/1$", true)]
		public void EachSideExperienceShowsWhatItDidOnTheSpin(string tag, string type, string panel, string state, bool rewards) {
			Open(Odds("""{"WILD": 15, "NORMAL_1": 30, "NORMAL_2": 28, "NORMAL_3": 26, "NORMAL_4": 24, "NORMAL_5": 20, "NORMAL_6": 18, "NORMAL_7": 15, "NORMAL_8": 12}""",
				sides: "{\"" + type + "\": {\"count\": 1, \"totalBetModifier\": 1}}"), tag,
				type == "EXPANDED_WILD" ? data => data.sideExperiencesConfiguration.hasExpandedWilds = true : null);
			// A cascade's later steps clear the panel, so it is read on every frame.
			string reward = null;
			for (int spins = 0; spins < 10 && reward == null; spins++) {
				Host.Tap("SpinButton");
				WaitIdle(() => {
					if (reward == null && System.Text.RegularExpressions.Regex.IsMatch(Host.Text(panel + "/State") ?? "", state)) reward = Host.Text(panel + "/Reward");
				});
			}
			Assert.NotNull(reward);
			Assert.Equal(rewards, reward.StartsWith("+"));
			if (rewards) Assert.True(Number("WinLabel") >= long.Parse(reward.Substring(1).Replace(",", "")));
		}

		[Fact]
		public void ACoinRainShowsItsRewardWhileItRains() {
			Open(Odds(Plain, sides: """{"COIN_RAIN": {"c57782": 1, "c57813": 4}}"""), "CandyCascade");
			Host.Tap("SpinButton");
			for (float waited = 0; Host.Text("CoinRain/Reward") == null && waited < 10f; waited += Host.Frame) EngineLoop.RunFrame(Host.Frame);
			Assert.Equal("+100", Host.Text("CoinRain/Reward"));
			WaitIdle();
			Assert.Null(Host.Text("CoinRain/Reward"));
			Assert.True(Number("WinLabel") >= 100);
		}
	}
}
