using System;
using System.Globalization;
using UnityEngine;

namespace MelriRia {
	/// <summary>A coin pack offer: the pack's coins and price, a buy button that buys it and then closes, and a close button.</summary>
	public abstract class CoinPackOffer : MonoBehaviour {
		public tk2dTextMesh coinsLabel;
		public tk2dTextMesh priceLabel;
		public tk2dUIItem buyButton;
		public tk2dUIItem closeButton;

		public Texture2D promoTexture;
		public Action<CoinPackData, string> onPurchase;
		CoinPackData pack;

		void Awake() {
			buyButton.OnClick += buy;
			closeButton.OnClick += Close;
		}

		/// <summary>Fills the labels and shows the part that waited for the image.</summary>
		protected void show(Texture2D texture, CoinPackData pack, GameObject shown) {
			promoTexture = texture;
			this.pack = pack;
			coinsLabel.text = Tools.getNumericFormatString(pack.totalCoins);
			priceLabel.text = "$" + pack.dollars.ToString("0.00", CultureInfo.InvariantCulture);
			shown.SetActive(true);
		}

		public abstract void Close();

		void buy() {
			CoinPackData bought = pack;
			BillingManager.sharedManager().Buy(bought.coinPackTag, delegate(PurchasableItem item, string receipt) {
				if (onPurchase != null) {
					onPurchase(bought, receipt);
				}
				if (this != null) {
					Close();
				}
			});
		}
	}
}
