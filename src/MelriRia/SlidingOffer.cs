using System;
using System.Globalization;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// A sliding offer panel that stays beside the reels: its panel shows once the offer's image is loaded, its buy
	/// button is off while the reels spin, and it goes after a purchase or a close.
	/// </summary>
	public class SlidingOffer : MonoBehaviour {
		public GameObject panel;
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
			pack = ((SlidingOfferDealData)data).coinPack;
			coinsLabel.text = pack.totalCoins.ToString("N0", CultureInfo.InvariantCulture);
			priceLabel.text = "$" + pack.dollars.ToString("0.00", CultureInfo.InvariantCulture);
			panel.SetActive(true);
		}

		public void Close() {
			Destroy(gameObject);
		}

		public void Enable() {
			buyButton.enabled = true;
		}

		public void Disable() {
			buyButton.enabled = false;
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
