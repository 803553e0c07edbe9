/*
 * Checks localisation and the small text and UI helpers in two ways. Some tests start the game in
 * a chosen device language and read its labels. Others build bare components on inactive objects,
 * so their fields are set before Awake. Changing Application.systemLanguage and running one frame
 * is how a test switches language while the game runs, and each test starts and ends in English.
 */
using TMPro;

namespace Tests {

	/// <summary>Localisation and the small text and UI helpers, in a small scene with the game's ResourceManager.</summary>
	public class LocalisationTests : GameTest {
		const float Frame = Host.Frame;

		// A scene with the game's ResourceManager; the tests that start the game replace it with the boot's.
		public LocalisationTests() {
			// Set first, so a test that sets no language starts in English whatever the last test
			// left.
			Application.systemLanguage = SystemLanguage.English;
			new GameObject("ResourceManager").AddComponent<ResourceManager>();
		}

		public override void Dispose() {
			// Restored because the language outlives the test, and tests run one at a time in the
			// same process.
			Application.systemLanguage = SystemLanguage.English;
			base.Dispose();
		}

		// An inactive object, so the components' fields are set before their Awake, as a prefab sets them.
		static GameObject Inactive(string name) {
			var go = new GameObject(name);
			go.SetActive(false);
			return go;
		}

		static GameObject Child(string name, Transform parent) {
			var go = new GameObject(name);
			go.transform.parent = parent;
			return go;
		}

		static tk2dTextMesh Label(GameObject go, string englishText) {
			var mesh = go.AddComponent<tk2dTextMesh>();
			mesh.text = englishText;
			return mesh;
		}

		static void Language(SystemLanguage language) {
			Application.systemLanguage = language;
			// One frame is run so the game can pick up the change before the test reads any label.
			EngineLoop.RunFrame(Frame);
		}

		[Fact]
		public void TextsFollowTheDeviceLanguageWhileTheGameRuns() {
			Application.systemLanguage = SystemLanguage.French;
			Play("FruitLines");
			Assert.Equal("TOURNER", Host.Text("SpinLabel"));

			Language(SystemLanguage.Japanese);
			Assert.Equal("スピン", Host.Text("SpinLabel"));
			Assert.Equal("オート", Host.Text("AutoLabel"));
			Language(SystemLanguage.Dutch);
			// Dutch is expected to load the English texts.
			Assert.Equal("en", LocalizationManager.sharedManager.LoadedLanguage);
			Assert.Equal("SPIN", Host.Text("SpinLabel"));
		}

		[Fact]
		public void TextMeshProLabelsTakeTheCJKFontForJapaneseAndKoreanAndTheLatinFontOtherwise() {
			Application.systemLanguage = SystemLanguage.Japanese;
			Play("FruitLines");
			// Rebuilt on each call, so it sees the labels and their fonts as they are after each
			// switch.
			Func<IEnumerable<string>> fonts = () => EngineLoop.SceneObjects().SelectMany(g => g.GetComponentsInChildren<TextMeshPro>()).Select(t => t.font.name).Distinct();
			Assert.Equal(new[] { "CJK" }, fonts());
			Language(SystemLanguage.Italian);
			Assert.Equal(new[] { "Latin" }, fonts());
			Language(SystemLanguage.Korean);
			Assert.Equal(new[] { "CJK" }, fonts());
		}

		/// <summary>The game sets the more-games button's caption to LOBBY, which fits; a longer caption is shrunk to fit.</summary>
		[Fact]
		public void TheMoreGamesCaptionIsScaledToFit() {
			Application.systemLanguage = SystemLanguage.French;
			var gui = Play("FruitLines").GetComponentInChildren<MachineGUI>();
			var label = gui.moreGamesButton.transform.Find("MoreGamesLabel");
			Assert.Equal("SALON", Host.Text("MoreGamesLabel"));

			gui.setMoreGamesButtonText(LocalisationTools.KEY_MORE_GAMES_BUTTON);
			Assert.Equal("PLUS DE JEUX", Host.Text("MoreGamesLabel"));
			// The longer French caption is expected at an x scale of 200/240, about 0.833. Setting
			// LOBBY again brings the scale back to 1.
			Assert.Equal(200f / 240f, label.localScale.x, 3);

			gui.setMoreGamesButtonText(MachineGUI.MORE_GAMES_BUTTON_TEXT_LOBBY);
			Assert.Equal(1f, label.localScale.x, 3);
		}

		[Fact]
		public void BetLabelsTurnTheirDisabledColourWhenTheBetExceedsTheBalanceAndBack() {
			// A balance of 30 covers the starting 25 total bet but not the 50 after one step up,
			// so that step is what turns the labels red.
			Returning(GameData.BALANCE_ENTRY_TAG, 30);
			Play("FruitLines");
			var labels = new[] { "BetLabel", "TotalBetLabel" }.Select(name =>
				EngineLoop.SceneObjects().SelectMany(g => g.GetComponentsInChildren<TextMeshPro>()).First(t => t.name == name)).ToArray();
			var enabledColours = labels.Select(label => label.colorGradient).ToArray();
			Assert.All(labels, label => Assert.NotEqual(Color.red, label.colorGradient.topLeft));
			Assert.Equal("25", Host.Text("TotalBetLabel"));

			Host.Tap("BetUpButton");
			Assert.Equal("50", Host.Text("TotalBetLabel"));
			Assert.All(labels, label => Assert.Equal(Color.red, label.colorGradient.topLeft));
			Assert.All(labels, label => Assert.Equal((Color32)Color.red, label.outlineColor));

			Host.Tap("BetDownButton");
			// Stepping back down restores the gradients exactly as first read, along with a white
			// outline.
			Assert.Equal(enabledColours, labels.Select(label => label.colorGradient));
			Assert.All(labels, label => Assert.Equal((Color32)Color.white, label.outlineColor));
		}

		[Fact]
		public void DisabledButtonShowsItsDisabledSprite() {
			var go = Inactive("MaxBetButton");
			var button = go.AddComponent<ExtendedTk2dButton>();
			button.enabledSpriteName = "maxbet_on";
			button.disabledSpriteName = "maxbet_off";
			var sprite = Child("Sprite", go.transform).AddComponent<tk2dSprite>();
			var label = Label(Child("Label", sprite.transform), "MAX BET");
			go.SetActive(true);
			int clicks = 0;
			button.OnClick += () => clicks++;

			// While disabled, a tap raises no click, and the button shows its disabled sprite and
			// a grey label. Enabling it restores both, and taps count again.
			button.setEnabled(false, true);
			button.Tap();
			Assert.Equal(0, clicks);
			Assert.Equal("maxbet_off", sprite.spriteName);
			Assert.Equal(Color.grey, label.color);

			button.setEnabled(true, true);
			button.Tap();
			Assert.Equal(1, clicks);
			Assert.Equal("maxbet_on", sprite.spriteName);
			Assert.Equal(Color.white, label.color);
		}

		[Fact]
		public void ProgressBarAndItsAnchorFollowTheProgress() {
			var barObject = Inactive("LevelBar");
			barObject.transform.position = new Vector3(100, 0, 0);
			var clipped = barObject.AddComponent<tk2dClippedSprite>();
			clipped.size = new Vector2(200, 20);
			var bar = barObject.AddComponent<ProgressBar>();
			bar.clippedSprite = clipped;
			var marker = Inactive("Marker");
			var anchor = marker.AddComponent<ProgressBarAnchor>();
			anchor.progressBar = bar;
			anchor.offset = new Vector2(5, 0);
			barObject.SetActive(true);
			marker.SetActive(true);

			bar.progress = 0.25f;
			Assert.Equal(new Rect(0, 0, 0.25f, 1), clipped.ClipRect);
			// The marker follows the clipped end plus its offset: 100 + 0.25 × 200 + 5 = 155, and
			// at full progress 100 + 200 + 5 = 305.
			Assert.Equal(155f, marker.transform.position.x, 3);
			bar.progress = 1f;
			Assert.Equal(305f, marker.transform.position.x, 3);
		}

		/// <summary>The coin before the total bet keeps 30 left of the centred amount's left end (a character is half the
		/// 36-point font wide).</summary>
		[Fact]
		public void TheCoinKeepsToTheTotalBetsLeftEnd() {
			AtLevel(5);
			var coin = Play("FruitLines").transform.Find("MachineGUI(Clone)/BottomBar/TotalBetCoin");
			// The amount is centred at -60. "25" is two 18-wide characters, so its left end is 18
			// left of centre and the coin sits 30 beyond that. "125" has three characters, putting
			// its left end 27 left of centre.
			Assert.Equal(-60f - 18f - 30f, coin.localPosition.x);
			for (int i = 0; i < 3; i++) Host.Tap("BetUpButton");
			Assert.Equal("125", Host.Text("TotalBetLabel"));
			Assert.Equal(-60f - 27f - 30f, coin.localPosition.x);
		}
	}
}
