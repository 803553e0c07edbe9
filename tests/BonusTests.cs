using MelriRia.Bonuses;

namespace Tests {

	/// <summary>The bonus games as a player meets them: a spin wins a bonus, the machine opens its bonus game, the game's
	/// score comes back and the machine pays it. The player enters the machine from the lobby.</summary>
	public class BonusTests : GameTest {
		const string Bubbles = "BubbleBonus(Clone)", Vault = "VaultBonus(Clone)", Maze = "MazeBonus(Clone)";

		/// <summary>Enters the tag's machine, its reels rigged so that every spin shows five or more BONUS (the bonus pays
		/// score × 5 × bet 1); configure may change the machine's data further.</summary>
		static void Open(string tag, Action<MachineSettingsData> configure = null) {
			Play(tag, Weights(SCATTER, 0, WILD, 0, JACKPOT, 0, BONUS, 1000) + configure);
		}

		static GameObject SpinToBonus(string screen) {
			Host.Tap("SpinButton");
			RunUntil(() => Stage(screen) != null);
			return Stage(screen);
		}

		/// <summary>Plays on until the bonus screen closes; returns the score it showed last.</summary>
		static long PlayToEnd(string screen, float seconds = 40f) {
			var label = Stage(screen).transform.Find("WinLabel").GetComponent<TMPro.TextMeshPro>();
			string score = null;
			RunUntil(() => {
				if (Stage(screen) == null) return true;
				score = label.text;
				return false;
			}, seconds);
			return long.Parse(score);
		}

		/// <summary>The machine has paid score × 5 into the balance and shows it on its win screen; collects it.</summary>
		static void AssertPaid(long score, long balanceBefore) {
			Assert.Equal(balanceBefore + score * 5, Balance());
			Host.Wait(0.5f);
			Assert.Equal(score * 5, Number("WinBonusScreen(Clone)/WinLabel"));
			Host.Tap("WinBonusScreen(Clone)/CollectButton");
			Assert.Null(Host.Text("WinBonusScreen(Clone)/WinLabel"));
		}

		// ---- the bubble game ----

		readonly HashSet<BubbleHandler> tapped = new HashSet<BubbleHandler>();

		/// <summary>Waits for an untapped bubble of the type between the heights.</summary>
		BubbleHandler Next(BUBBLE_TYPE type, float minY = -300, float maxY = 0) {
			BubbleHandler found = null;
			RunUntil(() => (found = BubbleBonusController.instance.bubbleList.FirstOrDefault(b => b.bubbleType == type && !tapped.Contains(b)
				&& b.transform.position.y > minY && b.transform.position.y < maxY)) != null, 30f);
			return found;
		}

		/// <summary>The player's tap on this very bubble (bubbles share their names, and Host.Tap goes by name).</summary>
		void Tap(BubbleHandler bubble) {
			tapped.Add(bubble);
			bubble.GetComponent<tk2dUIItem>().Tap();
			EngineLoop.RunFrame(Host.Frame);
		}

		static string BubbleScore() { return Host.Text(Bubbles + "/WinLabel"); }

		static float Distance(Component a, Component b) { return Vector2.Distance(a.transform.position, b.transform.position); }

		[Fact]
		public void TheBubbleGameRunsFromGoToZeroAndTheMachinePaysItsScore() {
			Open("FruitLines");
			SpinToBonus(Bubbles);
			Host.Wait(1f);
			Assert.Equal("0:30", Host.Text("TimeLabel"));
			Host.Tap("GoButton");
			Assert.Equal("0:29", Host.Text("TimeLabel"));
			Host.Wait(1f);
			Assert.Equal("0:28", Host.Text("TimeLabel"));
			Tap(Next(BUBBLE_TYPE.BUBBLE_S));
			Assert.Equal("1", BubbleScore());
			// A gem shows itself at the first tap and pops for 10 at the second.
			var gem = Next(BUBBLE_TYPE.GEM);
			Tap(gem);
			Assert.Equal("1", BubbleScore());
			Tap(gem);
			Assert.Equal("11", BubbleScore());
			// An hourglass holds the clock five seconds, though it would have risen out of the screen meanwhile.
			var glass = Next(BUBBLE_TYPE.FREEZE_TIME, 0, 200);
			Tap(glass);
			Tap(glass);
			string held = Host.Text("TimeLabel");
			Host.Wait(4.8f);
			Assert.Equal(held, Host.Text("TimeLabel"));
			Host.Wait(1.2f);
			Assert.NotEqual(held, Host.Text("TimeLabel"));
			// A bomb pops what lies within 130 two seconds later, then goes; every fifth bomb is a combo worth 50. One
			// tapped near the top waits its fuse there, though it would have risen out of the screen meanwhile.
			var bomb = Next(BUBBLE_TYPE.BOMB, 100, 200);
			Tap(bomb);
			Tap(bomb);
			float height = bomb.transform.position.y;
			Host.Wait(2f);
			Assert.True(bomb && bomb.bombBlastParticle.isPlaying);
			Assert.Equal(height, bomb.transform.position.y);
			Assert.DoesNotContain(BubbleBonusController.instance.bubbleList, b => Distance(b, bomb) < 130 && b.bubbleType > 0);
			Host.Wait(0.4f);
			Assert.False(bomb);
			for (int i = 0; i < 4; i++) {
				bomb = Next(BUBBLE_TYPE.BOMB, -300, -150);
				Tap(bomb);
				Tap(bomb);
			}
			long before = long.Parse(BubbleScore());
			RunUntil(() => !bomb, 3f);
			Assert.Equal("GEM CRUSHER", Host.Text("ComboText"));
			Assert.Equal("+50", Host.Text("ComboWinText"));
			Assert.True(long.Parse(BubbleScore()) >= before + 50);
			long balance = Balance();
			long score = PlayToEnd(Bubbles);
			AssertPaid(score, balance);
		}

		// ---- the vault game ----

		[Fact]
		public void TheVaultGameDropsFromGoAndTheMachinePaysWhatReachedTheCentre() {
			Open("GemWays");
			SpinToBonus(Vault);
			Assert.Equal("00:30", Host.Text("TimeLabel"));
			Host.Tap("GoButton");
			Assert.Equal("00:29", Host.Text("TimeLabel"));
			Host.Wait(19.5f);
			Assert.Equal("00:10", Host.Text("TimeLabel"));
			Host.Wait(1f);
			Assert.Equal("00:09", Host.Text("TimeLabel"));
			long balance = Balance();
			long score = PlayToEnd(Vault), lineWins = Number("WinLabel");
			Assert.True(score > 0);
			AssertPaid(score, balance);
			WaitIdle();
			Assert.Equal(lineWins + score * 5, Number("WinLabel"));
		}

		[Fact]
		public void AVaultPieceScoresItsValueOnlyWhenItFallsThroughTheCentre() {
			Open("GemWays");
			SpinToBonus(Vault);
			var piece = Resources.Load<GameObject>("GemWays/Prefab/VaultPiece");
			var bag = (GameObject)UnityEngine.Object.Instantiate(piece, new Vector3(0, 200, 0), Quaternion.identity);
			bag.GetComponent<VaultCoinController>().SetScore(25);
			var coin = (GameObject)UnityEngine.Object.Instantiate(piece, new Vector3(300, 200, 0), Quaternion.identity);
			coin.GetComponent<VaultCoinController>().SetScore(10);
			Assert.Equal("VaultScene/25_Bag", bag.GetComponent<tk2dSprite>().spriteName);
			Assert.Equal("VaultScene/10_Coin", coin.GetComponent<tk2dSprite>().spriteName);
			Host.Wait(2.5f);
			Assert.False(bag);
			Assert.False(coin);
			Assert.Equal("25", Host.Text(Vault + "/WinLabel"));
		}

		// ---- the maze ----

		/// <summary>Taps the screen until each room's chest opens and takes an arrow after it, until the maze closes;
		/// returns what the chests and the prize room showed.</summary>
		static List<string> PlayMaze() {
			var shown = new List<string>();
			bool left = true;
			RunUntil(() => {
				if (Stage(Maze) == null) return true;
				shown = Host.Texts().Select(t => t.Value).Where(t => t.StartsWith("YOU WON ") || t.StartsWith("+")).ToList();
				if (Has("ArrowLeft")) {
					Host.Tap(left ? "ArrowLeft" : "ArrowRight");
					left = !left;
				} else {
					Host.Mouse(568, 320, "down");
					Host.Mouse(568, 320, "up");
				}
				return false;
			}, 60f);
			return shown;
		}

		static long Value(string shown) { return long.Parse(shown.Substring(shown.StartsWith("+") ? 1 : 8)); }

		[Fact]
		public void TheMazeOpensItsChestsRoomByRoomAndTheMachinePaysTheBonusScore() {
			Open("CardMatch");
			bool prize = false;
			for (int bonus = 0; !prize && bonus < 8; bonus++) {
				SpinToBonus(Maze);
				long balance = Balance();
				var shown = PlayMaze();
				prize = shown.Any(t => t.StartsWith("+"));
				Assert.InRange(shown.Count(t => t.StartsWith("YOU WON ")), prize ? 3 : 1, 3);
				AssertPaid(shown.Sum(Value), balance);
				WaitIdle();
			}
			Assert.True(prize, "no bonus reached the prize room");
		}

		/// <summary>No maze prefab carries the bobber: the test plays the camera's part.</summary>
		[Fact]
		public void TheMazeCameraBobsAboutItsOwnHeightAndRestsThere() {
			var camera = Part("Camera");
			camera.transform.localPosition = new Vector3(0, 1.5f, 0);
			camera.AddComponent<HeadBobber>();
			for (int frame = 0; frame < 20; frame++) {
				camera.transform.position += Vector3.forward;
				EngineLoop.RunFrame(Host.Frame);
				Assert.InRange(camera.transform.localPosition.y, 1.3f, 1.7f);
			}
			Host.Wait(0.5f);
			Assert.Equal(1.5f, camera.transform.localPosition.y);
		}

		// ---- balloons and clouds (their bonus games are not in the game: each test plays the owner's part) ----

		static GameObject Part(string name, Transform parent = null, bool active = true) {
			var go = new GameObject(name);
			go.transform.parent = parent;
			go.SetActive(active);
			return go;
		}

		/// <summary>A red balloon low in a sky whose top edge lets it escape.</summary>
		static Balloon Sky() {
			var top = Part("SkyCollider");
			top.tag = "BalloonBonusSkyCollider";
			top.transform.position = new Vector3(0, 380, 0);
			top.AddComponent<BoxCollider2D>().size = new Vector2(1136, 40);
			var go = Part("Balloon");
			go.transform.position = new Vector3(300, -250, 0);
			go.AddComponent<tk2dSpriteAnimator>();
			go.AddComponent<tk2dUIItem>();
			go.AddComponent<MeshRenderer>();
			go.AddComponent<Rigidbody2D>();
			var balloon = go.AddComponent<Balloon>();
			balloon.BalloonSprite = go.AddComponent<tk2dSprite>();
			balloon.BalloonCollider = go.AddComponent<CircleCollider2D>();
			balloon.BalloonCollider.radius = 40;
			balloon.SetColorType(BalloonColorType.Red);
			return balloon;
		}

		[Fact]
		public void ABalloonPressedIsPopped() {
			var balloon = Sky();
			balloon.onBalloonPress = b => b.Pop();
			balloon.GetComponent<tk2dUIItem>().OnClick += balloon.PressBalloon;
			Host.Wait(0.5f);
			Host.Tap("Balloon");
			Assert.Equal("BalloonPop", balloon.GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
			Host.Wait(1f);
			Assert.False(balloon);
		}

		[Fact]
		public void ABalloonLeftAloneRisesIntoTheSkyAndIsGone() {
			var balloon = Sky();
			Balloon escaped = null;
			balloon.onBalloonCollided = b => escaped = b;
			Host.Wait(2f);
			Assert.True(balloon);
			Host.Wait(2f);
			Assert.Same(balloon, escaped);
			Assert.False(balloon);
		}

		[Fact]
		public void ACloudPickedLocksItsRowAndShowsItsWin() {
			var rowObject = Part("CloudRow");
			for (int i = 1; i <= 3; i++) {
				var go = Part("Cloud" + i, rowObject.transform);
				go.AddComponent<tk2dUIItem>().enabled = false;
				var cloud = go.AddComponent<Cloud>();
				cloud.winText = Part("WinLabel", go.transform, false).AddComponent<tk2dTextMesh>();
				cloud.selectedMark = Part("Selected", go.transform, false);
			}
			var row = rowObject.AddComponent<CloudRow>();
			Assert.False(Shown("/Cloud"));
			row.onCloudSelect = r => r.Display(50);
			row.Enable();
			Host.Tap("Cloud2");
			Assert.Equal("Cloud2", row.GetSelectedCloud().name);
			Assert.False(Shown("/Cloud"));
			Assert.Equal("50", Host.Text("Cloud2/WinLabel"));
			row.ShowSelected(true);
			Assert.Same(row.GetSelectedCloud(), Assert.Single(row.getAllClouds(), c => c.selectedMark.activeSelf));
		}
	}
}
