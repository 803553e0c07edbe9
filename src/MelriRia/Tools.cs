using System.Collections;
using System.Globalization;
using UnityEngine;

namespace MelriRia {
	public static class Tools {
		/// <summary>The platform name sent with reports and server requests.</summary>
		public static string getPlatformName() {
			switch (Application.platform) {
				case RuntimePlatform.Android: return "android";
				case RuntimePlatform.IPhonePlayer: return "ios";
				default: return Application.platform.ToString().ToLowerInvariant();
			}
		}

		/// <summary>Whole numbers with thousands separators: 1234567 shows as "1,234,567".</summary>
		public static string getNumericFormatString(long value) {
			return value.ToString("N0", CultureInfo.InvariantCulture);
		}

		// A button may be missing from a layout, so null is accepted and ignored.
		public static void enableButton(tk2dUIItem button) { setButtonState(button, true, null); }
		public static void disableButton(tk2dUIItem button) { setButtonState(button, false, null); }

		/// <summary>The key names the button's caption art (the caption is drawn into its sprite, one per
		/// language), so the same button can show another caption, as the spin button's stop state.</summary>
		public static void enableButton(tk2dUIItem button, string key) { setButtonState(button, true, key); }
		public static void disableButton(tk2dUIItem button, string key) { setButtonState(button, false, key); }

		/// <summary>A disabled button takes no presses and its sprite is greyed.</summary>
		static void setButtonState(tk2dUIItem button, bool enabled, string key) {
			if (button == null) return;
			button.enabled = enabled;
			tk2dBaseSprite sprite = button.GetComponentInChildren<tk2dBaseSprite>(true);
			if (sprite == null) return;
			if (key != null) sprite.SetSprite(key);
			sprite.color = enabled ? Color.white : Color.gray;
		}

		/// <summary>Coins fly one after another from one point to another and vanish there; the last lands
		/// after the given duration.</summary>
		public static void ShootCoinsAt(Vector3 from, Vector3 to, float duration, int count, MonoBehaviour host) {
			host.StartCoroutine(shootCoins(from, to, duration, count));
		}

		static IEnumerator shootCoins(Vector3 from, Vector3 to, float duration, int count) {
			float flight = duration / 2;
			for (int i = 0; i < count; i++) {
				GameObject coin = new GameObject("Coin");
				coin.AddComponent<tk2dSprite>().SetSprite("Coin");
				coin.transform.position = from;
				Go.addTween(new GoTween(coin.transform, flight, new GoTweenConfig().position(to).setEaseType(GoEaseType.SineIn), t => Object.Destroy(coin)));
				yield return new WaitForSeconds(flight / count);
			}
		}
	}
}
