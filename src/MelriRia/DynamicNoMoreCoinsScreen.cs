using System;
using System.Collections.Generic;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// The out-of-coins offer: the server's packs with its promo image, a way on to the coin store, and a close
	/// button. It closes after a purchase.
	/// </summary>
	[RequireComponent(typeof(Screen))]
	public class DynamicNoMoreCoinsScreen : MonoBehaviour {
		public const string PREFAB_NAME = "DynamicNoMoreCoins";

		public GameObject packTemplate;
		public GameObject promoImage;
		public tk2dUIItem storeButton;
		public tk2dUIItem closeButton;

		public Texture2D promoTexture;
		public Action onOpenCoinStore;
		public Action<CoinPackData, string> onPurchase;

		public static DynamicNoMoreCoinsScreen Create(List<CoinPackData> packs, Transform parent, string tag) {
			GameObject screenObject = (GameObject)Instantiate(ResourceManager.sharedManager.LoadPrefab(PREFAB_NAME, tag));
			screenObject.transform.SetParent(parent, false);
			DynamicNoMoreCoinsScreen screen = screenObject.GetComponent<DynamicNoMoreCoinsScreen>();
			CoinStoreScreen.AddPackItems(screen.packTemplate, packs, screen.buy);
			return screen;
		}

		void Awake() {
			storeButton.OnClick += openCoinStore;
			closeButton.OnClick += Close;
		}

		/// <summary>Shows the promo image.</summary>
		public void Construct(Texture2D texture) {
			promoTexture = texture;
			promoImage.SetActive(true);
		}

		public void Close() {
			GetComponent<Screen>().Close();
		}

		void openCoinStore() {
			Close();
			if (onOpenCoinStore != null) {
				onOpenCoinStore();
			}
		}

		void buy(CoinPackData pack, GameObject item) {
			BillingManager.sharedManager().Buy(pack.coinPackTag, delegate(PurchasableItem purchased, string receipt) {
				if (onPurchase != null) {
					onPurchase(pack, receipt);
				}
				// The player may have closed the offer before the purchase came through.
				if (this != null) {
					Close();
				}
			});
		}
	}
}
