namespace Tests {

	/// <summary>The machine's win screens as a player meets them from the start, the odds coming from the game server.</summary>
	public class MachineWinTests : GameTest {
		const string PlainReels = """{"NORMAL_1": 30, "NORMAL_2": 28, "NORMAL_3": 26, "NORMAL_4": 24, "NORMAL_5": 20, "NORMAL_6": 18}""";
		/// <summary>A scatter on each of the first three reels (one special a reel at most), then plain reels.</summary>
		const string Scatters = """{"SCATTER": 1000, "NORMAL_1": 1}, {"SCATTER": 1000, "NORMAL_1": 1}, {"SCATTER": 1000, "NORMAL_1": 1}, """ + PlainReels;
		const string NoSack = """{"c57351": 0, "c57360": 0, "c57377": 0, "c57390": 0, "c57403": 0, "c57428": 0, "c57461": 0, "c57490": 0}""";

		/// <summary>Odds for every machine: regular, free-spin and (for the first spins) overriding reel weights, the sack and
		/// side-experience odds.</summary>
		static string Odds(string regular, string free = PlainReels, string overriding = PlainReels, int overridingSpins = 0, string sack = NoSack, string sides = "{}") {
			string type(string name, int spins, string reels) {
				return "{\"type\": \"" + name + "\", \"spins\": " + spins + ", \"reels\": [" + reels + "], \"sack\": " + sack + "}";
			}
			return "{\"sets\": [{\"id\": \"test\", \"when\": {}, \"types\": [" + type("RegularSpinsOdds", 0, regular) + ", "
				+ type("FreeSpinsOdds", 0, free) + ", " + type("OverridingOdds", overridingSpins, overriding) + "]}], \"sideExperiences\": " + sides + "}";
		}

		/// <summary>Starts the server on these odds, then the game, entering the tag's machine from the lobby.</summary>
		GameObject Open(string odds, string tag = "FruitLines") {
			string data = ServerData("promo.json");
			File.WriteAllText(Path.Combine(data, "odds.json"), odds);
			Serve(data);
			return Play(tag);
		}

		/// <summary>The sack odds: a small or a big (diamond) sack on every spin, worth amount.</summary>
		static string Sack(bool big, int amount) {
			return "{\"c57351\": " + (big ? 0 : 100) + ", \"c57360\": 0, \"c57377\": " + amount + ", \"c57390\": " + amount
				+ ", \"c57403\": " + (big ? 100 : 0) + ", \"c57428\": 0, \"c57461\": " + amount + ", \"c57490\": " + amount + "}";
		}

		[Fact]
		public void AScatterOpensFreeSpinsThatRetriggerAndChangeTheBackground() {
			// Three scatters on the paid spin, and on the first spin after each odds poll (every 8 spins).
			var machine = Open(Odds(PlainReels, overriding: Scatters, overridingSpins: 1));
			var background = machine.transform.Find("Background/BG").GetComponent<SpriteRenderer>();
			string normal = background.sprite.name;
			Host.Tap("SpinButton");
			Host.Wait(6f);
			string awarded = Host.Text("WinScatterScreen(Clone)/FreeSpinsLabel");
			Host.Tap("WinScatterScreen(Clone)/CloseButton");
			Assert.Equal(awarded, Host.Text("FreeSpinsAmount"));
			Assert.False(Has("SpinButton"));
			Assert.NotEqual(normal, background.sprite.name);
			// A scatter while spins are left adds spins without a screen (the counter shows them added); one on the last
			// free spin opens a new run.
			int last = int.Parse(awarded), retriggered = 0;
			bool screen = false;
			string added = null;
			WaitIdle(() => {
				int left;
				added = added ?? Host.Text("PointsTween(Clone)");
				screen |= Host.Text("WinScatterScreen(Clone)/FreeSpinsLabel") != null;
				if (int.TryParse(Host.Text("FreeSpinsAmount"), out left) && left != last) {
					if (left > last && !screen) retriggered++;
					screen = false;
					last = left;
				}
			});
			Assert.True(retriggered > 0);
			Assert.Equal("+5", added);
			Assert.Equal(normal, background.sprite.name);
			Assert.Null(Host.Text("FreeSpinsAmount"));
		}

		[Fact]
		public void FiveOfAKindShowsItsScreenFirstThenTheBigWinShowsOnItsScreenUntilCollected() {
			var machine = Open(Odds("""{"NORMAL_1": 1}"""));
			Host.Tap("SpinButton");
			RunUntil(() => machine.transform.Find("FiveOfAKindScreen(Clone)") != null);
			Host.Wait(1.5f);
			Assert.NotNull(machine.transform.Find("FiveOfAKindScreen(Clone)"));
			Assert.Null(Host.Text("UltraWinScreen(Clone)/WinLabel"));
			Host.Wait(1f);
			Assert.Null(machine.transform.Find("FiveOfAKindScreen(Clone)"));
			RunUntil(() => Has("UltraWinScreen(Clone)/CollectButton"));
			long shown = Number("UltraWinScreen(Clone)/WinLabel");
			Host.Wait(3f);
			Assert.False(Idle());
			Host.Tap("UltraWinScreen(Clone)/CollectButton");
			WaitIdle();
			Assert.Equal(shown, Number("WinLabel"));
			Assert.Equal(50000 - 25 + shown, Balance());
		}

		/// <summary>UniRate counts each big win as an event, across a restart; the third prompts, and the machine opens its
		/// rate window with the texts it set.</summary>
		[Fact]
		public void TheThirdBigWinOpensTheRateWindow() {
			Open(Odds("""{"NORMAL_1": 1}"""));
			void bigWin() {
				RunUntil(Idle);
				Host.Tap("SpinButton");
				RunUntil(() => Has("UltraWinScreen(Clone)/CollectButton"));
				Host.Tap("UltraWinScreen(Clone)/CollectButton");
			}
			bigWin();
			bigWin();
			Assert.False(Shown("RateWindow"));
			EngineLoop.Quit();
			Play("FruitLines");
			bigWin();
			Assert.Equal(("Rate Slots", "No, thanks"), (Host.Text("RateWindow(Clone)/Title"), Host.Text("RateWindow(Clone)/CancelButton/Label")));
			Host.Tap("RateWindow(Clone)/CancelButton");
			Host.Wait(0.5f);
			Assert.False(Shown("RateWindow"));
		}

		[Fact]
		public void TheLineWinCountsUpIntoTheWinLabel() {
			Open(Odds("""{"NORMAL_1": 100, "NORMAL_2": 1}"""));
			Host.Tap("SpinButton");
			RunUntil(() => Host.Text("LineWinGain(Clone)") != null);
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
			Open(Odds(PlainReels));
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
		public void TheProgressiveJackpotsShowEachTierWhetherTheBetQualifiesAndAskForItsBet() {
			AtLevel(3);
			Open(Odds(PlainReels), "GemWays");
			Assert.Equal("QUALIFIED", Host.Text("BronzeJackpot/QualifiedBanner/BannerLabel"));
			Assert.Null(Host.Text("SilverJackpot/QualifiedBanner/BannerLabel"));
			Host.Tap("GoldJackpot");
			Assert.Equal("BET MORE TO QUALIFY", Host.Text("GoldJackpot/UnqualifiedBanner/BannerLabel"));
			Assert.Equal("10", Host.Text("ProgressiveJackpot(Clone)/GOLD/MinimumBet"));
			Assert.Equal("5", Host.Text("ProgressiveJackpot(Clone)/GOLD/Matches"));
			long gold = Number("ProgressiveJackpot(Clone)/GOLD/Amount");
			Host.Wait(1f);
			Assert.True(Number("ProgressiveJackpot(Clone)/GOLD/Amount") > gold);
			Host.Tap("ProgressiveJackpot(Clone)/GOLD/BetButton");
			Assert.Equal("10", Host.Text("BetLabel"));
			Assert.Equal("QUALIFIED", Host.Text("SilverJackpot/QualifiedBanner/BannerLabel"));
			Host.Wait(6f);
			Assert.DoesNotContain(Host.Texts(), t => t.Key.Contains("Banner"));
		}

		/// <summary>The server's odds land JACKPOT symbols: bet 1 qualifies for bronze only, which is paid and starts again.</summary>
		[Fact]
		public void AProgressiveJackpotIsWonOnTheServersOdds() {
			AtLevel(3);
			Open(Odds("""{"NORMAL_1": 10, "JACKPOT": 1000}"""), "GemWays");
			Host.Wait(10f);
			long bronze = Number("BronzeJackpot/AmountLabel"), before = Balance();
			Host.Tap("SpinButton");
			RunUntil(() => Host.Text("JackpotWinScreen(Clone)/WinLabel") != null);
			Assert.Equal(bronze, Number("JackpotWinScreen(Clone)/WinLabel"));
			Assert.InRange(Number("BronzeJackpot/AmountLabel"), 50000, bronze - 1);
			WaitIdle();
			Assert.True(Number("WinLabel") >= bronze);
			Assert.Equal(before - 25 + Number("WinLabel"), Balance());
		}

		/// <summary>A sack caught in flight, or as it shows before its flight starts, stays where it was caught and pays.</summary>
		[Theory]
		[InlineData(0.5f)]
		[InlineData(0f)]
		public void ACaughtSackPaysItsCoins(float flying) {
			Open(Odds(PlainReels, sack: Sack(false, 4)));
			Host.Tap("SpinButton");
			RunUntil(() => Has("FlyingSack(Clone)/Sack"));
			if (flying > 0) Host.Wait(flying);
			long before = Balance();
			var sack = Host.Button("FlyingSack(Clone)/Sack").transform;
			Host.Tap("FlyingSack(Clone)/Sack");
			Vector3 caughtAt = sack.position;
			long caught = Number("FlyingSack(Clone)/ScoreLabel");
			Assert.True(caught > 0);
			Host.Wait(1f);
			Assert.Equal(caughtAt, sack.position);
			WaitIdle();
			Assert.Null(Host.Text("FlyingSack(Clone)/ScoreLabel"));
			Assert.Equal(before + caught, Balance());
		}

		[Fact]
		public void TheBigSacksLanternsPayTheShareCaught() {
			Open(Odds(PlainReels, sack: Sack(true, 30)));
			Host.Tap("SpinButton");
			RunUntil(() => Has("BigFlyingSack(Clone)/Lantern1/Body"));
			long before = Balance();
			Host.Tap("BigFlyingSack(Clone)/Lantern1/Body");
			long caught = Number("BigFlyingSack(Clone)/Lantern1/Score");
			Assert.True(caught > 0);
			WaitIdle();
			Assert.Null(Host.Text("BigFlyingSack(Clone)/Lantern1/Score"));
			Assert.Equal(before + caught, Balance());
		}

		/// <summary>Each side experience in a machine that ships it.</summary>
		[Theory]
		[InlineData("BurstingBlocks", "PUZZLE", "PuzzleSideExperience", "^1/9$", false)]
		[InlineData("CandyCascade", "WILD_MULTIPLIER", "WildMultiplierSideExperience", "^x[2-5]$", true)]
		[InlineData("TileMatchCascade", "MATCH_ANY", "MatchAnySideExperience", "^NORMAL_[1-8]$", false)]
		public void EachSideExperienceShowsWhatItDidOnTheSpin(string tag, string type, string panel, string state, bool rewards) {
			Open(Odds("""{"WILD": 15, "NORMAL_1": 30, "NORMAL_2": 28, "NORMAL_3": 26, "NORMAL_4": 24, "NORMAL_5": 20, "NORMAL_6": 18, "NORMAL_7": 15, "NORMAL_8": 12}""",
				sides: "{\"" + type + "\": {\"count\": 1, \"totalBetModifier\": 1}}"), tag);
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

		/// <summary>The dragon's trail of three wilds shows on its panel, the background's fires burning meanwhile.</summary>
		[Fact]
		public void TheWildDragonsTrailShowsWhileTheBackgroundsFiresBurn() {
			var fire = Open(Odds(PlainReels, sides: """{"WILD_DRAGON": {"count": 1, "totalBetModifier": 1}}"""), "BurstingBlocks").transform.Find("Background/TopFire").gameObject;
			Host.Tap("SpinButton");
			RunUntil(() => Host.Text("WildDragonSideExperience/State") == "3");
			Assert.True(fire.activeSelf);
			WaitIdle();
			Assert.False(fire.activeSelf);
		}

		[Fact]
		public void ACoinRainShowsItsRewardWhileItRains() {
			Open(Odds(PlainReels, sides: """{"COIN_RAIN": {"c57782": 1, "c57813": 4}}"""), "CandyCascade");
			Host.Tap("SpinButton");
			RunUntil(() => Host.Text("CoinRain/Reward") != null);
			Assert.Equal("+100", Host.Text("CoinRain/Reward"));
			WaitIdle();
			Assert.Null(Host.Text("CoinRain/Reward"));
			Assert.True(Number("WinLabel") >= 100);
		}
	}
}
