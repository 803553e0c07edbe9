using System;
using UnityEngine;

namespace MelriRia {
	/// <summary>Announces a special gift: its image and coins, until the player collects it.</summary>
	[RequireComponent(typeof(Screen))]
	public class SpecialGiftScreen : MonoBehaviour {
		public tk2dTextMesh coinsLabel;
		public tk2dUIItem collectButton;
		public Texture2D giftTexture;

		public void Show(SpecialGift gift, Action onDone) {
			giftTexture = gift.texture;
			coinsLabel.text = Tools.getNumericFormatString(gift.coins);
			collectButton.OnClick += delegate() {
				GetComponent<Screen>().Close(onDone);
			};
		}
	}
}
