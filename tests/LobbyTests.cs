/*
 * Tests that drive the game's lobby through the Host helpers, tapping buttons, waiting game time
 * and reading labels, stage names and tile states. Helpers Boot, Tile, Unlocked, TapTile and Page
 * read the lobby stage that is currently shown, and Enter lets other tests reach a machine from
 * the lobby. Each test sets player state (AtLevel, Returning, Serve) before Boot, because the game
 * reads it as it starts. The constructor and Dispose set and clear process-wide environment
 * variables around every test.
 */
namespace Tests {

	/// <summary>The lobby as a player meets it from the start: the machines' tiles, their locks and downloads, and the way
	/// into a machine and back.</summary>
	public class LobbyTests : GameTest {
		public LobbyTests() {
			// Set in the constructor so the cache folder is in place before any test calls Boot.
			Environment.SetEnvironmentVariable("GAME_CACHE_DIR", Path.Combine(prefsDir, "cache"));
		}

		public override void Dispose() {
			// Both variables are cleared before base.Dispose so they do not carry into the next
			// test in the same process; the download-seconds variable is only set by one test, and
			// clearing it when unset is harmless.
			Environment.SetEnvironmentVariable("GAME_CACHE_DIR", null);
			Environment.SetEnvironmentVariable("GAME_BUNDLE_DOWNLOAD_SECONDS", null);
			base.Dispose();
		}

		/// <summary>Starts the game: it opens on the lobby.</summary>
		static void Boot() {
			Host.Boot("Boot");
			Host.Wait(0.5f);
		}

		/// <summary>The machine's tile on the lobby page shown.</summary>
		static SlotBonanzaLobbyMachineButton Tile(string machine) {
			// FirstOrDefault gives null when the machine's tile is on another page, which Enter's
			// paging loop relies on; callers that dereference the result need the tile on the page
			// shown.
			return Stage("Lobby").GetComponentsInChildren<SlotBonanzaLobbyMachineButton>().FirstOrDefault(b => b.machineName == machine);
		}

		/// <summary>
		/// A tile counts as unlocked when its enabled-state child is active; its button can stay
		/// enabled while locked, as the locked-tile test checks.
		/// </summary>
		static bool Unlocked(string machine) { return Tile(machine).enabledState.activeSelf; }

		static void TapTile(string machine) {
			Tile(machine).button.Tap();
			// One extra frame lets the tap's handler run before the caller's next step.
			EngineLoop.RunFrame(Host.Frame);
		}

		/// <summary>
		/// From the lobby the game opens on, a player pages to the machine's tile and taps it, and the machine opens. The
		/// machine is the game's featured one, so it is open whatever the player's level (call this before the lobby starts).
		/// </summary>
		internal static void Enter(string machine) {
			PlayerPreferencesWriter.SetString(Lobby.FEATURED_MACHINE_STRING, machine);
			Host.Wait(0.5f);
			// Pages right until the tile appears, at most GetLastPage()+1 times; a machine on the
			// first page needs no tap, and one on no page leaves Tile null, so TapTile then
			// throws.
			for (int page = 0; Tile(machine) == null && page <= SlotBonanzaLobbyConstants.GetLastPage(); page++) {
				Host.Tap("RightArrow");
				Host.Wait(0.5f);
			}
			TapTile(machine);
			Host.Wait(1f);
		}

		static string[] Page() {
			return Stage("Lobby").GetComponentsInChildren<SlotBonanzaLobbyMachineButton>().Select(b => b.machineName).ToArray();
		}

		[Fact]
		public void TheLobbyShowsThePlayerAndPagesThroughTheMachines() {
			Returning(GameData.SCORE_ENTRY_TAG, 250);
			Boot();
			Assert.Equal("50,000", Host.Text("BalanceLabel"));
			Assert.Equal("1", Host.Text("LevelLabel"));
			Assert.Equal("50%", Host.Text("ScoreLabel"));
			Assert.Equal(new[] { "FruitLines", "GemWays", "CardMatch", "LuckyBells", "ClassicSevens" }, Page());
			Assert.True(Unlocked("FruitLines"));
			Assert.False(Unlocked("GemWays"));
			// The tall FruitLines tile takes the first two slots; its download child sits on the second.
			var lobby = Stage("Lobby").GetComponentInChildren<SlotBonanzaLobbyGUI>();
			// The tall tile's download child must sit at the y of menu index 1, the second slot it
			// covers.
			Assert.Equal(lobby.getMenuItemPositionAtIndex(1).y, Tile("FruitLines").transform.Find(TAG.VAR_M1000MTM3Nw.ToString()).position.y);
			Host.Tap("RightArrow");
			Host.Wait(0.5f);
			Assert.Equal(new[] { "a55595", "BurstingBlocks", "CandyCascade", "TileMatchCascade", "Solitaire" }, Page());
			// A second right tap wraps to the first page, so the lobby has two pages and paging
			// wraps both ways.
			Host.Tap("RightArrow");
			Host.Wait(0.5f);
			Assert.Equal("FruitLines", Page()[0]);
			Host.Tap("LeftArrow");
			Host.Wait(0.5f);
			Assert.Equal("a55595", Page()[0]);
			// Two taps within the quarter-second slide: the page still ends centred.
			Vector3 centred = Tile("a55595").transform.position;
			Host.Tap("RightArrow");
			// The 0.1-second wait lands the second tap mid-slide; with two pages, two right taps
			// return to the same page, so both the names and the tile's position must match.
			Host.Wait(0.1f);
			Host.Tap("RightArrow");
			Host.Wait(0.5f);
			Assert.Equal(new[] { "a55595", "BurstingBlocks", "CandyCascade", "TileMatchCascade", "Solitaire" }, Page());
			Assert.Equal(centred, Tile("a55595").transform.position);
		}

		[Fact]
		public void ALockedTileShowsItsLevelAndStaysLocked() {
			AtLevel(2);
			Returning(GameData.BALANCE_ENTRY_TAG, 10000);
			Boot();
			Assert.False(Unlocked("GemWays"), "GemWays also asks for 25,000 coins");
			TapTile("GemWays");
			Assert.Equal("VAR_M1MzY5MzM 2", Host.Text("MachineLockedPopup(Clone)/Text"));
			// After 2.5 seconds the locked popup has closed on its own.
			Host.Wait(2.5f);
			Assert.Null(Host.Text("MachineLockedPopup(Clone)/Text"));
			Assert.True(Tile("GemWays").button.enabled);
			Assert.False(Unlocked("GemWays"));
			Assert.Equal("Lobby", AppEnvironment.instance.getStageName());
		}

		/// <summary>The download itself takes ten seconds, after the tile's six-second countdown.</summary>
		[Fact]
		public void AMachineNotCachedDownloadsWithProgressOnItsTileThenOpens() {
			AtLevel(3);
			Serve();
			// Set after Serve and before Boot, so the download started by the tap uses it; Dispose
			// clears it.
			Environment.SetEnvironmentVariable("GAME_BUNDLE_DOWNLOAD_SECONDS", "10");
			Boot();
			Assert.Null(Resources.Load<GameObject>("LuckyBells/Prefab/LuckyBells"));
			TapTile("LuckyBells");
			Host.Wait(3f);
			var progress = Tile("LuckyBells").GetComponent<SlotBonanzaLobbyStageDownloadProgress>();
			Assert.True(progress._stageDownloadGroup.activeSelf);
			Assert.InRange(progress._downloadProgressSprite.ClipRect.width, 0.3f, 0.7f);
			// 3 plus 14 seconds covers the six-second countdown and the ten-second download.
			Host.Wait(14f);
			Assert.False(progress._stageDownloadGroup.activeSelf);
			Assert.True(progress.endOfDownloadPlayButton.activeSelf);
			Assert.Contains(server.requests, r => r.endpoint == "bundles");
			TapTile("LuckyBells");
			Host.Wait(1f);
			Assert.NotNull(Stage("LuckyBells"));
			Assert.Equal("3", Host.Text("LuckyBells/MachineGUI(Clone)/TopBar/LevelGroup/LevelLabel"));
		}

		[Fact]
		public void AFailedDownloadShowsItsPopupAndTheTileCanBeTriedAgain() {
			AtLevel(3);
			// The server starts on a data folder without the machine's bundle, so the first try
			// fails; the retry follows ServerData being given the prefab path under bundles.
			Serve(ServerData());
			Boot();
			TapTile("LuckyBells");
			// Seven seconds passes the tile's six-second countdown before the popup is checked.
			Host.Wait(7f);
			Assert.NotNull(Host.Text("DownloadFailedPopup(Clone)/Message"));
			Host.Tap("DownloadFailedPopup(Clone)/CloseButton");
			Assert.False(Tile("LuckyBells").GetComponent<SlotBonanzaLobbyStageDownloadProgress>()._stageDownloadGroup.activeSelf);
			ServerData(Path.Combine("bundles", "LuckyBells", "Prefab", "LuckyBells.prefab"));
			TapTile("LuckyBells");
			Host.Wait(7f);
			Assert.Null(Host.Text("DownloadFailedPopup(Clone)/Message"));
			// A tap after the download finishes opens the machine, as in the download test.
			TapTile("LuckyBells");
			Host.Wait(1f);
			Assert.NotNull(Stage("LuckyBells"));
		}

		[Fact]
		public void LeavingAMachineReturnsToTheLobby() {
			Play("FruitLines", Plain);
			Host.Tap("SpinButton");
			Host.Wait(5f);
			// The balance is read after the spin settles, so the lobby label must show the same
			// number in the game's numeric format.
			long balance = Balance();
			Host.Tap("MoreGamesButton");
			Host.Wait(1f);
			Assert.Null(Stage("FruitLines"));
			Assert.Equal("Lobby", AppEnvironment.instance.getStageName());
			Assert.Equal(Tools.getNumericFormatString(balance), Host.Text("Lobby/LobbyGUI/TopBar/BalanceGroup/BalanceLabel"));
		}

		[Fact]
		public void AMachineUnlockedInAnotherIsAnnouncedThereAndOpensFromItsPopup() {
			LevelUp();
			Assert.Equal("GemWays", Host.Text("StageUnlockPopup(Clone)/StageName"));
			Host.Tap("StageUnlockPopup(Clone)/PlayButton");
			Host.Wait(2f);
			Assert.Null(Stage("FruitLines"));
			Assert.NotNull(Stage("GemWays"));
			// PreviousStageName records the machine left, not the lobby.
			Assert.Equal("FruitLines", AppEnvironment.instance.PreviousStageName);
			Assert.Equal("2", Host.Text("GemWays/MachineGUI(Clone)/TopBar/LevelGroup/LevelLabel"));
			Host.Tap("MoreGamesButton");
			Host.Wait(1f);
			Assert.True(Unlocked("GemWays"));
			Assert.Equal("2", Host.Text("Lobby/LobbyGUI/TopBar/LevelGroup/LevelLabel"));
		}

		/// <summary>The unlock is announced once, recorded, and still there after a restart.</summary>
		[Fact]
		public void TheUnlockIsRecordedAndStaysAfterARestart() {
			LevelUp();
			// The unlock is recorded as soon as the level-up happens, before the popup is closed.
			Assert.True(LobbyPersistentData.instance.IsStageOpen("GemWays"));
			Host.Tap("StageUnlockPopup(Clone)/CloseButton");
			Host.Wait(1f);
			Assert.Null(Host.Text("StageUnlockPopup(Clone)/StageName"));
			Host.Tap("SpinButton");
			WaitIdle();
			Host.Wait(2f);
			// A further spin does not announce the unlock again.
			Assert.Null(Host.Text("StageUnlockPopup(Clone)/StageName"));
			// Adding the difference brings the balance to exactly 10,000, so the label after the
			// restart shows that the balance survived the quit.
			AppEnvironment.instance.player.addBalance(10000 - Balance());
			// Quitting and booting again stands for a restart of the game.
			EngineLoop.Quit();
			Boot();
			Assert.Equal("10,000", Host.Text("BalanceLabel"));
			Assert.True(Unlocked("GemWays"));
			TapTile("GemWays");
			Host.Wait(1f);
			Assert.NotNull(Stage("GemWays"));
		}
	}
}
