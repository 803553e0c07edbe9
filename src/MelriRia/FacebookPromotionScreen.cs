using System;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// The connect-to-Facebook promotion, which pays coins through onFacebookConnectDone once connected. There is no
	/// Facebook here and no promotion data of this kind, so it only shows its image until closed.
	/// </summary>
	[RequireComponent(typeof(Screen))]
	public class FacebookPromotionScreen : MonoBehaviour, IPromotionScreen {
		public tk2dUIItem closeButton;
		public Texture2D promoTexture;
		public Action<long> onFacebookConnectDone;

		void Awake() {
			closeButton.OnClick += Close;
		}

		public void Construct(Texture2D texture, IPromotionData data, Player player) {
			promoTexture = texture;
		}

		public void Close() {
			GetComponent<Screen>().Close();
		}
	}
}
