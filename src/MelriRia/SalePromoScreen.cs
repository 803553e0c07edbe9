using System;
using UnityEngine;

namespace MelriRia {
	/// <summary>The sale announcement: its image, a button to the sale (onSalePromoBuy) and a close button.</summary>
	[RequireComponent(typeof(Screen))]
	public class SalePromoScreen : MonoBehaviour {
		public tk2dUIItem buyButton;
		public tk2dUIItem closeButton;

		public Texture2D promoTexture;
		public Action<SalePromoScreen> onSalePromoBuy;
		public Action onSalePromoClosed;

		void Awake() {
			buyButton.OnClick += delegate() {
				if (onSalePromoBuy != null) {
					onSalePromoBuy(this);
				}
			};
			closeButton.OnClick += onClose;
		}

		public void loadImage(Texture2D texture) {
			promoTexture = texture;
		}

		public void onClose() {
			GetComponent<Screen>().Close();
			if (onSalePromoClosed != null) {
				onSalePromoClosed();
			}
		}
	}
}
