namespace Tests {

	/// <summary>The jobs that talk to the game server, through real HTTP to the server stand-in on a free loopback port.</summary>
	public class ServerTests : GameTest {
		/// <summary>Starts the server on a data folder of the test's own, holding only these odds.</summary>
		void ServeOdds(string odds) {
			WriteOdds(odds);
			Serve(ServerData());
		}

		void WriteOdds(string odds) { File.WriteAllText(Path.Combine(ServerData(), "odds.json"), odds); }

		static string Symbols(ISpinResult result) {
			return string.Join(",", result.resultSet.actualSymbolsArray.getResultSymbolsList().Select(s => s.itemIdentifier).Distinct());
		}

		[Fact]
		public void AMachinesNextSpinsUseTheOddsItPolls() {
			ServeOdds("""
				{"sets": [{"id": "test", "when": {"c56885": "NORMAL"}, "types": [
					{"type": "RegularSpinsOdds", "spins": 0, "reels": [{"NORMAL_3": 1}],
						"sack": {"c57351": 100, "c57360": 0, "c57377": 4, "c57390": 4, "c57403": 0, "c57428": 0, "c57461": 0, "c57490": 0}},
					{"type": "FreeSpinsOdds", "spins": 0, "reels": [{"NORMAL_5": 1}]},
					{"type": "OverridingOdds", "spins": 1, "reels": [{"NORMAL_7": 1}]}]}],
				"sideExperiences": {"COIN_RAIN": {"c57782": 1, "c57813": 4}}}
				""");
			var service = Open<SpinService>("FruitLines", new SideExperiencesConfiguration { hasCoinRain = true });
			var overriding = service.spin(1, 25);
			var regular = service.spin(1, 25);
			service.addFreeSpinsToSpinResult(1);
			var free = service.spin(1, 25);
			Assert.Equal(new[] { "NORMAL_7", "NORMAL_3", "NORMAL_5" }, new[] { overriding, regular, free }.Select(Symbols));
			Assert.Equal("test-TABLE_3X5", regular.odds_id);
			Assert.Equal((SackWinType.SMALL, 4 * 25L), (regular.sackWinType, regular.flyingSackWinAmount));
			Assert.Equal(4 * 25, regular.sideExperincesWins);
			var poll = server.requests.Single(r => r.endpoint == C.R(57039));
			Assert.Equal(new[] { "NORMAL", "TABLE_3X5", "True", "COIN_RAIN" }, new[] { 56885, 56908, 56964, 57008 }.Select(n => poll.Field(C.R(n))));
		}

		/// <summary>A reply without regular odds is dropped whole: its free-spin odds go too.</summary>
		[Fact]
		public void AnOddsReplyThatCannotBeReadPutsTheMachineBackOnTheDefaultOdds() {
			ServeOdds("""{"sets": [{"id": "test", "when": {}, "types": [{"type": "RegularSpinsOdds", "spins": 0, "reels": [{"NORMAL_3": 1}]}]}]}""");
			var service = Open<SpinService>("FruitLines");
			Assert.Equal("test-TABLE_3X5", service.spin(1, 25).odds_id);
			WriteOdds("""{"sets": [{"id": "test", "when": {}, "types": [{"type": "FreeSpinsOdds", "spins": 0, "reels": [{"NORMAL_5": 1}]}]}]}""");
			for (int spin = 2; spin < 8; spin++) service.spin(1, 25);
			// The eighth spin polls again.
			var result = service.spin(1, 25);
			Assert.Equal(C.R(57670), result.odds_id);
			Assert.NotEqual("NORMAL_3", Symbols(result));
			Assert.Equal(2, server.requests.Count(r => r.endpoint == C.R(57039)));
			service.addFreeSpinsToSpinResult(1);
			result = service.spin(1, 25);
			Assert.True(result.isFreeSpin);
			// The free spin may add wilds of its own; the rest of the board comes from the default odds.
			Assert.Contains(Symbols(result).Split(','), s => s != "NORMAL_5" && s != "WILD");
		}

		/// <summary>The game backs the player up when it quits; a fresh install on the same device starts on the backup,
		/// where it is larger than its own.</summary>
		[Fact]
		public void AFreshInstallStartsOnThePlayersBackup() {
			Serve();
			Returning(GameData.BALANCE_ENTRY_TAG, 124431);
			Returning(GameData.SCORE_ENTRY_TAG, 2000);
			AtLevel(6);
			Host.Boot("Boot");
			EngineLoop.Quit();
			// The same device, installed afresh, where the player has already won more coins.
			Environment.SetEnvironmentVariable("GAME_PREFS_DIR", Path.Combine(prefsDir, "fresh"));
			EngineLoop.Reset();
			Returning(GameData.BALANCE_ENTRY_TAG, 200000);
			Host.Boot("Boot");
			Host.Wait(0.5f);
			Assert.Equal(("200,000", "6"), (Host.Text("BalanceLabel"), Host.Text("LevelLabel")));
			Assert.Equal(2000, AppEnvironment.instance.player.getScore());
		}

		[Fact]
		public void TheOddsPollCarriesTheStandardReportAndEachSpinIsReportedWithTheServersOddsId() {
			Serve();
			Returning(GameData.BALANCE_ENTRY_TAG, 49000);
			var service = Open<SpinService>("GemWays");
			var result = service.spin(2, 25);
			var poll = server.requests.Single(r => r.endpoint == C.R(57039));
			Assert.Equal(new[] { "49000", "1", player.getDeviceId(), GameConfig.data.APP_ID, SystemInfo.operatingSystem },
				new[] { "balance", "level", "device_id", "app_id", "os_version" }.Select(poll.Field));
			var report = Reported().Last(e => e.Key == "GameEvent").Value;
			Assert.Equal(new[] { "standard-TABLE_3X5", "50", "25", result.winAmount.ToString(), player.getDeviceId() },
				new[] { "odds_id", "total_bet", "lines", "win_amount", "device_id" }.Select(k => report[k]));
		}
	}
}
