using UnityEngine;

namespace MelriRia {
	/// <summary>A single-pack offer popup: the offer's image, its coins and price, and a buy button. It closes after a purchase.</summary>
	[RequireComponent(typeof(Screen))]
	public class SinglePackScreen : CoinPackOffer, IPromotionScreen {
		/// <summary>The image, labels and buy button, shown once the image is loaded.</summary>
		public GameObject offer;

		public void Construct(Texture2D texture, IPromotionData data, Player player) {
			show(texture, ((SinglePackDealData)data).coinPack, offer);
		}

		public override void Close() {
			GetComponent<Screen>().Close();
		}
	}
}
