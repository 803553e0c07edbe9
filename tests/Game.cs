// The using lines every test file shares.
global using System;
global using System.Collections.Generic;
global using System.IO;
global using System.Linq;
global using MelriRia;
global using Start;
global using UnityEngine;
global using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {

	/// <summary>Each test runs in a fresh engine, with its own PlayerPrefs folder and a fixed random seed. The helpers
	/// play the game as the tests do: a spin service on a machine's settings, or the whole game from the start.</summary>
	public abstract class GameTest : IDisposable {
		protected const int SCATTER = 8, BONUS = 9, WILD = 10, JACKPOT = 11;
		protected readonly string prefsDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		protected GameServer.Server server;
		protected Player player;
		protected MachineSettings settings;
		protected MachineData machineData;

		protected GameTest() {
			Environment.SetEnvironmentVariable("GAME_PREFS_DIR", prefsDir);
			EngineLoop.ThrowExceptions = true;
			EngineLoop.Reset();
			UnityEngine.Random.InitState(7);
			// Billing as a new run of the game finds it.
			Unibiller.ResetForTest();
			typeof(BillingManager).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		}

		public virtual void Dispose() {
			if (server != null) {
				Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
				server.Stop();
			}
			EngineLoop.Reset();
			if (Directory.Exists(prefsDir)) Directory.Delete(prefsDir, true);
		}

		/// <summary>The game server stand-in's shipped data.</summary>
		protected static readonly string Shipped = Path.Combine(AppContext.BaseDirectory, "Data");

		/// <summary>Starts the game server stand-in on a data folder (its shipped one by default), where the game looks for it.</summary>
		protected void Serve(string data = null) {
			server = GameServer.Server.Start(0, data ?? Shipped);
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.url);
		}

		/// <summary>The test's own server data folder, holding these files of the shipped data.</summary>
		protected string ServerData(params string[] files) {
			string data = Path.Combine(prefsDir, "server");
			Directory.CreateDirectory(data);
			foreach (string file in files) {
				Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(data, file)));
				File.Copy(Path.Combine(Shipped, file), Path.Combine(data, file));
			}
			return data;
		}

		/// <summary>A returning player's saved entry.</summary>
		protected static void Returning(string entry, long value) {
			PlayerPreferencesWriter.SetLong(entry, value);
			PlayerPreferencesWriter.Save();
		}

		const string ANALYTICS = "log: Analytics event ";

		/// <summary>The analytics events reported, by name with their parameters, as the game's log shows them.</summary>
		protected static List<KeyValuePair<string, Dictionary<string, string>>> Reported() {
			return UnityEngine.Debug.log.Where(l => l.StartsWith(ANALYTICS)).Select(l => {
				int colon = l.IndexOf(": ", ANALYTICS.Length);
				var parameters = System.Text.RegularExpressions.Regex.Matches(l.Substring(colon), @"\[([^,\]]+), ([^\]]*)\]");
				return new KeyValuePair<string, Dictionary<string, string>>(l.Substring(ANALYTICS.Length, colon - ANALYTICS.Length),
					parameters.ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value));
			}).ToList();
		}

		/// <summary>One of the sound manager's sources has played a clip of that name (the audio stand-in keeps each source's clip).</summary>
		protected static bool Played(string clip) {
			return SoundManager.sharedManager().GetComponents<AudioSource>().Any(s => s.clip != null && s.clip.name == clip);
		}

		protected static void AtLevel(int level) {
			PlayerPreferencesWriter.SetInt(GameData.LEVEL_ENTRY_TAG, level);
			PlayerPreferencesWriter.Save();
		}

		// ---- the spin engine ----

		/// <summary>A machine's settings as its prefab gives them, beside the resource manager its objects need.</summary>
		protected static MachineSettings Settings(string tag) {
			new GameObject("ResourceManager").AddComponent<ResourceManager>();
			return UnityEngine.Object.Instantiate(Resources.Load<GameObject>(tag + "/Prefab/" + tag)).GetComponent<MachineSettings>();
		}

		/// <summary>One string per reel, its rows top to bottom: 1..8 for NORMAL_n, W, S, B, J for the specials.</summary>
		protected static string[][] Board(params string[] reels) {
			var names = new Dictionary<string, string> { { "W", "WILD" }, { "S", "SCATTER" }, { "B", "BONUS" }, { "J", "JACKPOT" } };
			return reels.Select(r => r.Split(' ').Select(c => names.ContainsKey(c) ? names[c] : "NORMAL_" + c).ToArray()).ToArray();
		}

		/// <summary>Five reels of three: a board without a win, and one winning with three NORMAL_8 across the middle row.</summary>
		protected static readonly string[][] NoWin = Board("1 3 5", "2 4 6", "3 5 7", "4 6 8", "5 7 1"),
			LineWin = Board("1 8 2", "3 8 4", "5 8 6", "7 1 3", "2 4 5");

		static ResultSet Fixed(MachineSettings settings, string[][] board, FlyingSackGenerator.SackWin sack) {
			if (board == null) return null;
			var result = new ResultSet(settings.HEIGHT_CONFIGURATION, settings.GetMachineTableDimensions());
			result.setActualAndVisibleSymbols(board);
			result.SackWin = sack;
			return result;
		}

		/// <summary>A SpinService whose next boards (and flying sack) the test gives; the rest of the spin is the game's.</summary>
		public class FixedSpin : SpinService {
			public string[][] board;
			public FlyingSackGenerator.SackWin sack;
			public FixedSpin(MachineSettings settings, IMachineData data) : base(settings, data) { }
			public override ResultSet getResultSet(int columns, int rows) { return Fixed(machineSettings, board, sack) ?? base.getResultSet(columns, rows); }
		}

		/// <summary>The same for a cascade machine: the test gives a sequence's first board; the refills are the game's.</summary>
		public class FixedCascade : CascadingSpinService {
			public string[][] board;
			public FlyingSackGenerator.SackWin sack;
			public FixedCascade(MachineSettings settings, IMachineData data) : base(settings, data) { }
			public override ResultSet getResultSet(int columns, int rows) { return Fixed(machineSettings, board, sack) ?? base.getResultSet(columns, rows); }
		}

		/// <summary>The tag's machine (with only the given side experiences when they are given) and its spin service S, for a new player.</summary>
		protected S Open<S>(string tag, SideExperiencesConfiguration sides = null) where S : ISpinService {
			settings = Settings(tag);
			if (sides != null) {
				sides.featureReels = settings.data.sideExperiencesConfiguration.featureReels;
				settings.data.sideExperiencesConfiguration = sides;
			}
			machineData = new MachineData(tag, settings.PROGRESSIVE_JACKPOT_CONFIGURATION);
			var service = (S)Activator.CreateInstance(typeof(S), settings, machineData);
			player = new Player();
			service.setPlayer(player);
			return service;
		}

		/// <summary>The steps of one cascade sequence, first to last.</summary>
		protected static List<CascadingSpinResult> Sequence(ISpinService service, int bet, int lines) {
			var steps = new List<CascadingSpinResult> { (CascadingSpinResult)service.spin(bet, lines) };
			Func<bool> goesOn = () => !steps.Last().isLastInSequence && steps.Last().hasCascade;
			for (int step = 0; step < 100 && goesOn(); step++) steps.Add((CascadingSpinResult)service.spin(bet, lines));
			Assert.False(goesOn(), "the sequence never ended");
			return steps;
		}

		// ---- the game from the start ----

		/// <summary>Weights of the machine's symbols (symbol, weight, ...), set in its data before it starts.</summary>
		protected static Action<MachineSettingsData> Weights(params int[] pairs) {
			return data => { for (int i = 0; i < pairs.Length; i += 2) data.SymbolOdds[pairs[i]] = pairs[i + 1]; };
		}

		/// <summary>Only the plain symbols land.</summary>
		protected static readonly Action<MachineSettingsData> Plain = Weights(SCATTER, 0, BONUS, 0, WILD, 0, JACKPOT, 0);

		/// <summary>Starts the game and enters the tag's machine from the lobby; configure may change its data first.</summary>
		protected static GameObject Play(string tag, Action<MachineSettingsData> configure = null) {
			Host.Boot("Boot");
			if (configure != null) configure(Resources.Load<GameObject>(tag + "/Prefab/" + tag).GetComponent<MachineSettings>().data);
			LobbyTests.Enter(tag);
			return Stage(tag);
		}

		protected static GameObject Stage(string name) { return EngineLoop.SceneObjects().FirstOrDefault(g => g.name == name); }

		protected static long Number(string label) { return long.Parse(new string(Host.Text(label).Where(char.IsDigit).ToArray())); }

		protected static long Balance() { return AppEnvironment.instance.player.getBalance(); }

		/// <summary>The button of that name or path end is active.</summary>
		protected static bool Has(string button) { return Host.Buttons().Any(b => b == button || b.EndsWith("/" + button)); }

		/// <summary>Some active button's path holds the name.</summary>
		protected static bool Shown(string name) { return Host.Buttons().Any(b => b.Contains(name)); }

		/// <summary>The buttons a spin disables are back.</summary>
		protected static bool Idle() { return Has("PayTableButton"); }

		/// <summary>Runs frames until done (or fails, showing the screen); returns the time it took.</summary>
		protected static float RunUntil(Func<bool> done, float seconds = 15f) {
			float waited = 0;
			for (; !done() && waited < seconds; waited += Host.Frame) EngineLoop.RunFrame(Host.Frame);
			Assert.True(done(), Host.Screen());
			return waited;
		}

		/// <summary>Plays until the spin ends, collecting the win screens that come up and calling look each frame.</summary>
		protected static float WaitIdle(Action look = null) {
			return RunUntil(() => {
				if (look != null) look();
				string collect = Host.Buttons().FirstOrDefault(b => b.EndsWith("Screen(Clone)/CollectButton") || b.EndsWith("Screen(Clone)/CloseButton"));
				if (collect != null) Host.Tap(collect);
				return Idle();
			}, 120f);
		}

		protected static void SpinWithNoCoins() {
			AppEnvironment.instance.player.addBalance(-Balance());
			Host.Tap("SpinButton");
		}

		/// <summary>A returning player one point short of level 2 spins in FruitLines, collects the level-up, and the
		/// next machine's unlock comes up.</summary>
		protected static void LevelUp() {
			Returning(GameData.SCORE_ENTRY_TAG, 499);
			Play("FruitLines", Plain);
			Host.Tap("SpinButton");
			Host.Wait(5f);
			Assert.Equal("2", Host.Text("LevelUpScreen(Clone)/LevelLabel"));
			WaitIdle();
			Host.Wait(2f);
		}
	}
}
