using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// A sliding offer panel that stays beside the reels: its panel shows once the offer's image is loaded, its buy
	/// button is off while the reels spin, and it goes after a purchase or a close.
	/// </summary>
	public class SlidingOffer : CoinPackOffer {
		public GameObject panel;

		public void Construct(Texture2D texture, IPromotionData data, Player player) {
			show(texture, ((SlidingOfferDealData)data).coinPack, panel);
		}

		public override void Close() {
			Destroy(gameObject);
		}

		public void Enable() {
			buyButton.enabled = true;
		}

		public void Disable() {
			buyButton.enabled = false;
		}
	}
}
