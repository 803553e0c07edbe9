using System;
using System.IO;
using System.Linq;
using System.Reflection;
using MelriRia;
using Start;
using UnityEngine;
using Xunit;

namespace Tests {

	/// <summary>The lobby as a player meets it from the start: the machines' tiles, their locks and downloads, and the way
	/// into a machine and back.</summary>
	public class LobbyTests : GameTest {
		const int SCATTER = 8, BONUS = 9, WILD = 10, JACKPOT = 11;
		GameServer.Server server;

		public LobbyTests() {
			Environment.SetEnvironmentVariable("GAME_CACHE_DIR", Path.Combine(prefsDir, "cache"));
		}

		public override void Dispose() {
			Unibiller.catalogue.Clear();
			Environment.SetEnvironmentVariable("GAME_CACHE_DIR", null);
			if (server != null) {
				Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
				server.Stop();
			}
			base.Dispose();
		}

		/// <summary>The game server stand-in on a data folder (its shipped one by default).</summary>
		void Serve(string data = null) {
			server = GameServer.Server.Start(0, data ?? Path.Combine(AppContext.BaseDirectory, "Data"));
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.url);
		}

		static void Returning(string entry, long value) {
			PlayerPreferencesWriter.SetLong(entry, value);
			PlayerPreferencesWriter.Save();
		}

		static void AtLevel(int level) {
			PlayerPreferencesWriter.SetInt(GameData.LEVEL_ENTRY_TAG, level);
			PlayerPreferencesWriter.Save();
		}

		/// <summary>Starts the game: it opens on the lobby.</summary>
		static void Boot() {
			Host.Boot("Boot");
			Host.Wait(0.5f);
		}

		static GameObject Stage(string name) { return EngineLoop.SceneObjects().FirstOrDefault(g => g.name == name); }

		/// <summary>The machine's tile on the lobby page shown.</summary>
		static SlotBonanzaLobbyMachineButton Tile(string machine) {
			return Stage("Lobby").GetComponentsInChildren<SlotBonanzaLobbyMachineButton>().FirstOrDefault(b => b.machineName == machine);
		}

		static bool Unlocked(string machine) { return Tile(machine).enabledState.activeSelf; }

		static void TapTile(string machine) {
			Tile(machine).button.Tap();
			EngineLoop.RunFrame(Host.Frame);
		}

		/// <summary>
		/// From the lobby the game opens on, a player pages to the machine's tile and taps it, and the machine opens. The
		/// machine is the game's featured one, so it is open whatever the player's level (call this before the lobby starts).
		/// </summary>
		public static void Enter(string machine) {
			PlayerPreferencesWriter.SetString(Lobby.FEATURED_MACHINE_STRING, machine);
			Host.Wait(0.5f);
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
			Host.Tap("RightArrow");
			Host.Wait(0.5f);
			Assert.Equal(new[] { "a55595", "BurstingBlocks", "CandyCascade", "TileMatchCascade", "Solitaire" }, Page());
			Host.Tap("RightArrow");
			Host.Wait(0.5f);
			Assert.Equal("FruitLines", Page()[0]);
			Host.Tap("LeftArrow");
			Host.Wait(0.5f);
			Assert.Equal("a55595", Page()[0]);
		}

		[Fact]
		public void ALockedTileShowsItsLevelAndStaysLocked() {
			AtLevel(2);
			Returning(GameData.BALANCE_ENTRY_TAG, 10000);
			Boot();
			Assert.False(Unlocked("GemWays"), "GemWays also asks for 25,000 coins");
			TapTile("GemWays");
			Assert.Equal("VAR_M1MzY5MzM 2", Host.Text("MachineLockedPopup(Clone)/Text"));
			Host.Wait(2.5f);
			Assert.Null(Host.Text("MachineLockedPopup(Clone)/Text"));
			Assert.True(Tile("GemWays").button.enabled);
			Assert.False(Unlocked("GemWays"));
			Assert.Equal("Lobby", AppEnvironment.instance.getStageName());
		}

		[Fact]
		public void AnUnlockedTileOpensItsMachine() {
			Boot();
			TapTile("FruitLines");
			Host.Wait(1f);
			Assert.Null(Stage("Lobby"));
			Assert.NotNull(Stage("FruitLines"));
			Assert.Equal("FruitLines", AppEnvironment.instance.getStageName());
			Assert.Equal("50,000", Host.Text("FruitLines/MachineGUI(Clone)/TopBar/BalanceGroup/BalanceLabel"));
		}

		[Fact]
		public void AMachineNotCachedDownloadsWithProgressOnItsTileThenOpens() {
			AtLevel(3);
			Serve();
			Boot();
			Assert.Null(Resources.Load<GameObject>("LuckyBells/Prefab/LuckyBells"));
			TapTile("LuckyBells");
			Host.Wait(3f);
			var progress = Tile("LuckyBells").GetComponent<SlotBonanzaLobbyStageDownloadProgress>();
			Assert.True(progress._stageDownloadGroup.activeSelf);
			Assert.InRange(progress._downloadProgressSprite.ClipRect.width, 0.3f, 0.7f);
			Host.Wait(4f);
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
			string data = Path.Combine(prefsDir, "server");
			Directory.CreateDirectory(data);
			Serve(data);
			Boot();
			TapTile("LuckyBells");
			Host.Wait(7f);
			Assert.NotNull(Host.Text("DownloadFailedPopup(Clone)/Message"));
			Host.Tap("DownloadFailedPopup(Clone)/CloseButton");
			Assert.False(Tile("LuckyBells").GetComponent<SlotBonanzaLobbyStageDownloadProgress>()._stageDownloadGroup.activeSelf);
			string bundle = Path.Combine("bundles", "LuckyBells", "Prefab");
			Directory.CreateDirectory(Path.Combine(data, bundle));
			File.Copy(Path.Combine(AppContext.BaseDirectory, "Data", bundle, "LuckyBells.prefab"), Path.Combine(data, bundle, "LuckyBells.prefab"));
			TapTile("LuckyBells");
			Host.Wait(7f);
			Assert.Null(Host.Text("DownloadFailedPopup(Clone)/Message"));
			TapTile("LuckyBells");
			Host.Wait(1f);
			Assert.NotNull(Stage("LuckyBells"));
		}

		/// <summary>Only the plain symbols land in FruitLines (its prefab's odds, before it starts).</summary>
		static void PlainFruitLines() {
			var data = Resources.Load<GameObject>("FruitLines/Prefab/FruitLines").GetComponent<MachineSettings>().data;
			foreach (int symbol in new[] { SCATTER, BONUS, WILD, JACKPOT }) data.SymbolOdds[symbol] = 0;
		}

		/// <summary>A returning player one point short of level 2 spins in FruitLines and collects the level-up.</summary>
		static void LevelUpInFruitLines() {
			Returning(GameData.SCORE_ENTRY_TAG, 499);
			Boot();
			PlainFruitLines();
			Enter("FruitLines");
			Host.Tap("SpinButton");
			Host.Wait(5f);
			Host.Tap("LevelUpScreen(Clone)/CollectButton");
			Host.Wait(5f);
		}

		[Fact]
		public void LeavingAMachineReturnsToTheLobby() {
			Boot();
			PlainFruitLines();
			Enter("FruitLines");
			Host.Tap("SpinButton");
			Host.Wait(5f);
			long balance = AppEnvironment.instance.player.getBalance();
			Host.Tap("MoreGamesButton");
			Host.Wait(1f);
			Assert.Null(Stage("FruitLines"));
			Assert.Equal("Lobby", AppEnvironment.instance.getStageName());
			Assert.Equal(Tools.getNumericFormatString(balance), Host.Text("Lobby/LobbyGUI/TopBar/BalanceGroup/BalanceLabel"));
		}

		[Fact]
		public void AMachineUnlockedInAnotherIsAnnouncedThereAndOpensFromItsPopup() {
			LevelUpInFruitLines();
			Assert.Equal("GemWays", Host.Text("StageUnlockPopup(Clone)/StageName"));
			Host.Tap("StageUnlockPopup(Clone)/PlayButton");
			Host.Wait(2f);
			Assert.NotNull(Stage("GemWays"));
			Host.Tap("MoreGamesButton");
			Host.Wait(1f);
			Assert.True(Unlocked("GemWays"));
			Assert.Equal("2", Host.Text("Lobby/LobbyGUI/TopBar/LevelGroup/LevelLabel"));
		}

		[Fact]
		public void CollectStoreAndSettingsWorkFromTheLobby() {
			Unibiller.catalogue.Add(new PurchasableItem("coins_pack_1", "coins_pack_1"));
			Boot();
			Host.Tap("CollectButton");
			Host.Wait(2.5f);
			Assert.Equal("51,000", Host.Text("BalanceLabel"));
			Assert.StartsWith("00:59:", Host.Text("CollectTimeLabel"));
			Host.Tap("StoreButton");
			Host.Tap("Packs/Pack1/BuyButton");
			Host.Tap("Dialog(Clone)/Button1");
			Unibiller.CompletePendingPurchaseForTest("receipt");
			Host.Wait(1.5f);
			Assert.Equal("71,000", Host.Text("BalanceLabel"));
			Host.Tap("CoinStore(Clone)/CloseButton");
			Host.Tap("SettingsButton");
			Assert.Equal(AppEnvironment.instance.player.getDeviceId(), Host.Text("Settings(Clone)/DeviceId"));
		}

		[Fact]
		public void TheUnlockIsRecordedAndStaysAfterARestart() {
			LevelUpInFruitLines();
			Host.Tap("StageUnlockPopup(Clone)/CloseButton");
			Player player = AppEnvironment.instance.player;
			player.addBalance(10000 - player.getBalance());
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
