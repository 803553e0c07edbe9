using System;
using System.Globalization;
using UnityEngine;

namespace MelriRia {
	/// <summary>A single-pack offer popup: the offer's image, its coins and price, and a buy button. It closes after a purchase.</summary>
	[RequireComponent(typeof(Screen))]
	public class SinglePackScreen : MonoBehaviour, IPromotionScreen {
		/// <summary>The image, labels and buy button, shown once the image is loaded.</summary>
		public GameObject offer;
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

		public void Construct(Texture2D texture, IPromotionData data, Player player) {
			promoTexture = texture;
			pack = ((SinglePackDealData)data).coinPack;
			coinsLabel.text = pack.totalCoins.ToString("N0", CultureInfo.InvariantCulture);
			priceLabel.text = "$" + pack.dollars.ToString("0.00", CultureInfo.InvariantCulture);
			offer.SetActive(true);
		}

		public void Close() {
			GetComponent<Screen>().Close();
		}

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
