using TMPro;

namespace Tests {

	/// <summary>Localisation and the small text and UI helpers, in a small scene with the game's ResourceManager.</summary>
	public class LocalisationTests : GameTest {
		const float Frame = Host.Frame;

		// A scene with the game's ResourceManager; the tests that start the game replace it with the boot's.
		public LocalisationTests() {
			Application.systemLanguage = SystemLanguage.English;
			new GameObject("ResourceManager").AddComponent<ResourceManager>();
		}

		public override void Dispose() {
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
			Assert.Equal("en", LocalizationManager.sharedManager.LoadedLanguage);
			Assert.Equal("SPIN", Host.Text("SpinLabel"));
		}

		[Fact]
		public void FontSwitchesForTheLanguagesTheCodeNames() {
			Language(SystemLanguage.English);
			TextMeshProFont latin = new TextMeshProFont(), cjk = new TextMeshProFont(), cyrillic = new TextMeshProFont();
			var go = Inactive("Title");
			var text = go.AddComponent<TextMeshPro>();
			var fonts = go.AddComponent<LocalisedTextMeshProFont>();
			fonts.LatinFont = latin;
			fonts.CJKFont = cjk;
			fonts.irregularLanguages = new List<IrregularLanguageTMPFontData> { new IrregularLanguageTMPFontData("ru", cyrillic, new Material()) };
			go.SetActive(true);
			EngineLoop.RunFrame(Frame);
			Assert.Same(latin, text.font);

			Language(SystemLanguage.Korean);
			Assert.Same(cjk, text.font);
			Language(SystemLanguage.Russian);
			Assert.Same(cyrillic, text.font);
			Language(SystemLanguage.Italian);
			Assert.Same(latin, text.font);
		}

		[Fact]
		public void LongTextIsScaledToFit() {
			Language(SystemLanguage.French);
			var go = Inactive("BetDownLabel");
			Label(go, "SPIN");
			var localised = go.AddComponent<LocalisedITextComponent>();
			var scaled = go.AddComponent<ScaledText>();
			scaled.fitWidth = 200;
			scaled.characterWidth = 20;
			go.SetActive(true);

			localised.SetText(LocalisationTools.KEY_BET_DOWN_BUTTON);
			Assert.Equal("BAISSER LA MISE", go.GetComponent<tk2dTextMesh>().text);
			Assert.Equal(200f / 300f, go.transform.localScale.x, 3);

			localised.SetText(LocalisationTools.KEY_MAX_BET_BUTTON);
			Assert.Equal(1f, go.transform.localScale.x, 3);
		}

		[Fact]
		public void BetLabelsTurnTheirDisabledColourWhenTheBetExceedsTheBalanceAndBack() {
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
			Assert.Equal(155f, marker.transform.position.x, 3);
			bar.progress = 1f;
			Assert.Equal(305f, marker.transform.position.x, 3);
		}

		[Fact]
		public void SpriteStaysAnchoredToTheTextLine() {
			var text = new GameObject("WinLabel").AddComponent<TextMeshPro>();
			var coin = new GameObject("CoinIcon").AddComponent<TMPSpriteAnchor>();
			coin.tmpObject = text;
			foreach (var amount in new[] { "1,000", "1,000,000" }) {
				text.text = amount;
				EngineLoop.RunFrame(Frame);
				Assert.Equal(-text.GetTextInfo(amount).lineInfo[0].lineLength / 2 - 100, coin.transform.localPosition.x, 3);
			}
		}
	}
}
