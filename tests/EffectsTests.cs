/*
 * Starts effects the way their owners do: a machine from the lobby, a prefab, a GUI call or a
 * sample scene. Each test then runs frames with Host.Wait or mouse events and checks positions,
 * angles, alphas, colours and particle state. Most expected values come straight from elapsed
 * time. A recording Timeline captures the times Spine passes it, to check how an animation maps
 * time past its duration.
 */
using MelriRia.GUI;
using Spine;
using Telbevex.SpriteDeformerTools;

namespace Tests {

	/// <summary>The effects, tween helpers and plug-in samples, each started by its owner: a machine, its GUI or a sample prefab.</summary>
	public class EffectsTests : GameTest {
		/// <summary>The volcano machine's background: its sun rays turn and its lava scrolls, and the volcano shakes it back
		/// to rest and starts and stops its eruption.</summary>
		[Fact]
		public void TheVolcanoBackgroundTurnsScrollsShakesAndErupts() {
			var background = Play("a55595").transform.Find("Background");
			var rays = background.Find("SunRays");
			var lava = background.Find("Lava").GetComponent<Renderer>();
			float angle = rays.eulerAngles.z, offset = lava.material.GetTextureOffset("_MainTex").x, start = Time.time;
			var volcano = background.GetComponent<VolcanoAnimationController>();
			var eruption = background.Find("Eruption").GetComponent<ParticleSystem>();
			Vector3 rest = background.position;
			volcano.play(VolcanoAnimationController.AnimationType.SHAKE_BIG);
			Host.Wait(1f);
			float passed = Time.time - start;
			// The rays turn at -20 degrees a second, wrapped into 0..360. From 10 degrees, after
			// one second Repeat(-10, 360) gives 350. The expected values use the time that
			// actually passed since the start values were read.
			Assert.Equal(Mathf.Repeat(angle - 20f * passed, 360f), rays.eulerAngles.z, 0.01);
			Assert.Equal(offset + 0.05f * passed, lava.material.GetTextureOffset("_MainTex").x, 0.0001);
			Assert.NotEqual(rest, background.position);
			volcano.play(VolcanoAnimationController.AnimationType.SHAKE_SMALL);
			// A small shake first snaps the background back to rest and then shakes it. About 2.6
			// seconds after it starts, the background is at rest again.
			Assert.Equal(rest, background.position);
			Host.Wait(1f);
			Assert.NotEqual(rest, background.position);
			Host.Wait(1.6f);
			Assert.Equal(rest, background.position);
			volcano.play(VolcanoAnimationController.AnimationType.ERUPTION);
			Assert.True(eruption.isPlaying);
			volcano.play(VolcanoAnimationController.AnimationType.NONE);
			Assert.False(eruption.isPlaying);
		}

		/// <summary>An object that looks at the camera turns to the main camera about its vertical axis as the frames run.</summary>
		[Fact]
		public void AnObjectThatLooksAtTheCameraTurnsToIt() {
			var camera = new GameObject("Camera") { tag = "MainCamera" };
			// The MainCamera tag lets the behaviour find this camera. At (5, 3, 0) the camera is
			// up and to the right of the sign at the origin. Turning only about the vertical axis
			// leaves the sign's forward at (1, 0, 0).
			camera.AddComponent<Camera>().transform.position = new Vector3(5, 3, 0);
			var sign = new GameObject("Sign").AddComponent<LookAtCameraBehaviour>();
			Host.Wait(0.1f);
			Assert.True(Vector3.Distance(Vector3.right, sign.transform.forward) < 0.001f);
		}

		/// <summary>The leprechaun (CardMatch) and wizard (ClassicSevens) backgrounds take their free-spin art when the
		/// machine's scatter screen closes.</summary>
		[Theory]
		[InlineData("CardMatch", "Background/background")]
		[InlineData("ClassicSevens", "Background/BG")]
		public void TheLeprechaunAndWizardBackgroundsChangeWhenFreeSpinsStart(string tag, string art) {
			// Scatters are weighted up and bonuses removed so that a scatter screen comes soon.
			// The loop taps spin whenever the machine is idle, until that screen's close button
			// shows.
			var background = Play(tag, Weights(SCATTER, 300, BONUS, 0)).transform.Find(art).GetComponent<SpriteRenderer>();
			RunUntil(() => {
				if (Idle()) Host.Tap("SpinButton");
				return Has("WinScatterScreen(Clone)/CloseButton");
			});
			Host.Wait(1f);
			Host.Tap("WinScatterScreen(Clone)/CloseButton");
			Assert.Equal("FreeSpinsBackground", background.sprite.name);
		}

		[Fact]
		public void ThePandaWildFadesToItsFinishThenShowsItsMultiplierAndEndsTheBlizzard() {
			// The wild prefab is loaded through ResourceManager.sharedManager, so a manager object
			// must exist first.
			new GameObject("ResourceManager").AddComponent<ResourceManager>();
			// As the wild's animated symbol does on its first winning line.
			var wild = (GameObject)UnityEngine.Object.Instantiate(ResourceManager.sharedManager.LoadPrefab("WILD_SpriteAnimation", "FruitLines"));
			float Alpha(string name) { return wild.transform.Find(name).GetComponent<SpriteRenderer>().color.a; }
			var blizzard = wild.transform.Find("Blizzard").GetComponent<ParticleSystem>();
			// By 1.2 seconds the finish art is fully shown, the panda is mid-fade and the
			// multiplier is still hidden. By 1.8 seconds the panda is gone and the multiplier is
			// partly in. By 2.3 seconds the multiplier is full and the blizzard has stopped.
			Host.Wait(1.2f);
			Assert.True(wild.transform.Find("PandaWildFinish").gameObject.activeSelf);
			Assert.Equal(1f, Alpha("PandaWildFinish"));
			Assert.InRange(Alpha("PandaWild"), 0.1f, 0.3f);
			Assert.Equal(0f, Alpha("Multiplier"));
			Assert.True(blizzard.isPlaying);
			Host.Wait(0.6f);
			Assert.Equal(0f, Alpha("PandaWild"));
			Assert.InRange(Alpha("Multiplier"), 0.2f, 0.8f);
			Host.Wait(0.5f);
			Assert.Equal(1f, Alpha("Multiplier"));
			Assert.False(blizzard.isPlaying);
		}

		[Fact]
		public void TheRhinoBannerRisesWhenTheFreeSpinsCounterShows() {
			var gui = Play("GemWays").GetComponentInChildren<MachineGUI>();
			var banner = gui.transform.Find("FreeSpinsContainerBonanza(Clone)/RhinoBanner");
			Host.Wait(2f);
			Assert.False(banner.gameObject.activeInHierarchy);
			// The banner is hidden until the counter is set. It then starts at y -60 and rises to
			// 40 within about 2.1 seconds.
			gui.setFreeSpins(10);
			Assert.Equal("10", Host.Text("FreeSpinsAmount"));
			Assert.Equal(-60f, banner.localPosition.y);
			Host.Wait(1f);
			Assert.InRange(banner.localPosition.y, -20f, 30f);
			Host.Wait(1.1f);
			Assert.Equal(40f, banner.localPosition.y, 0.001);
		}

		class RecordingTimeline : Timeline {
			public float lastTime, time;
			public void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Spine.Event> events, float alpha) {
				this.lastTime = lastTime;
				this.time = time;
			}
		}

		[Fact]
		public void SpineAnimationAppliedPastItsDurationLoops() {
			var timeline = new RecordingTimeline();
			var timelines = new ExposedList<Timeline>();
			timelines.Add(timeline);
			var animation = new Spine.Animation("walk", timelines, 2f);

			// Looping on a 2-second animation wraps both times: 4.8 becomes 0.8 and 5.5 becomes
			// 1.5. Without looping, the time passes through as 5.5.
			animation.Apply(new Skeleton(), 4.8f, 5.5f, true, null);
			Assert.Equal(1.5f, timeline.time, 3);
			Assert.Equal(0.8f, timeline.lastTime, 3);

			animation.Apply(new Skeleton(), 4.8f, 5.5f, false, null);
			Assert.Equal(5.5f, timeline.time, 3);
		}

		[Fact]
		public void TheSpriteDeformerSampleCirclesItsCentrePointAndCyclesItsColour() {
			var deformer = Host.Boot("Samples/SpriteDeformer").GetComponent<SpriteDeformerStatic>();
			Host.Wait(0.7f);
			// Time is read after the wait because the expected centre point and colour are
			// functions of the current time. The centre follows a circle of radius 0.3, and the
			// colour goes from blue to red and back every two seconds.
			float t = Time.time;
			// The placeholder sprite is one unit square about the origin, so the centre point sits at the origin.
			Assert.Equal(Mathf.Cos(t) * 0.3f, deformer.vertices[4].x, 0.0001);
			Assert.Equal(Mathf.Sin(t) * 0.3f, deformer.vertices[4].y, 0.0001);
			Assert.Equal(Color.Lerp(Color.blue, Color.red, Mathf.PingPong(t, 1)), deformer.colors[4]);
		}

		[Fact]
		public void TheMonsterSampleFollowsTheMouseWithItsFeetOnTheGround() {
			var monster = Host.Boot("Samples/SpriteDeformerMonster").transform.Find("Monster");
			var deformer = monster.GetComponent<SpriteDeformerAnimation>();
			// The camera shows 10 units over 640 pixels about the origin: 64 pixels a unit.
			Host.Mouse(568 + 64, 320 + 128, "move");
			Assert.Equal(new Vector3(1, 2, 0), monster.position);
			Vector3[] world = deformer.vertices.Select(v => monster.TransformPoint(v)).ToArray();
			// The feet reach down to the ground's top (-2.5), 0.1 into it; the head stays where the sprite is.
			Assert.Equal(new Vector3(0, -2.6f, 0), world[0]);
			Assert.Equal(new Vector3(2, -2.6f, 0), world[1]);
			Assert.Equal(new Vector3(2, 3, 0), world[2]);
			Assert.Equal(2, deformer.notAnimatedPoints.Count);
		}

		[Fact]
		public void TheMaterialSampleRecoloursEveryMaterialMadeFromItsReference() {
			var sample = Host.Boot("Samples/SpriteDeformerMaterial");
			sample.GetComponent<EXAMPLE_modify_material>().color = Color.red;
			EngineLoop.RunFrame(Host.Frame);
			var materials = sample.GetComponentsInChildren<SpriteDeformerStatic>().Select(d => d.material).ToList();
			// Each deformer gets its own material, two in all. One frame after the reference
			// colour changes, every one of them is red.
			Assert.Equal(2, materials.Distinct().Count());
			Assert.All(materials, m => Assert.Equal(Color.red, m.color));
		}

		[Fact]
		public void TheCameraSampleKeepsTheGrabbedPointUnderTheMouse() {
			var camera = Host.Boot("Samples/DragCamera").GetComponentInChildren<Camera>();
			Vector3 grabbed = camera.ScreenToWorldPoint(new Vector3(600, 300, 0));
			Host.Mouse(600, 300, "down");
			Host.Mouse(700, 250, "move");
			// While the button is held, the camera moves so the world point first grabbed stays
			// under the mouse. After release, mouse moves leave the camera where it was dropped.
			Assert.Equal(grabbed, camera.ScreenToWorldPoint(new Vector3(700, 250, 0)));
			Host.Mouse(700, 250, "up");
			Vector3 dropped = camera.transform.position;
			Host.Mouse(800, 100, "move");
			Assert.Equal(dropped, camera.transform.position);
		}

		[Fact]
		public void TheUISampleDragsItsPanelAndKeepsItWhereDropped() {
			var panel = (RectTransform)Host.Boot("Samples/UIDrag").transform.Find("UIWidgets");
			Host.Mouse(100, 100, "down");
			Host.Mouse(130, 150, "move");
			// The panel follows the mouse delta: a move of (30, 50) takes it to (50, 60), so it
			// started at (20, 10). The second drag of -10 starts from where the panel was dropped.
			Assert.Equal(new Vector2(50, 60), panel.anchoredPosition);
			Host.Mouse(130, 150, "up");
			Host.Mouse(300, 300, "move");
			Host.Mouse(300, 300, "down");
			Host.Mouse(290, 300, "move");
			Assert.Equal(new Vector2(40, 60), panel.anchoredPosition);
		}
	}
}
