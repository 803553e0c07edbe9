using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// The coin store: a row for each pack it is given. A pack is bought through BillingManager; the store stays open
	/// after a purchase.
	/// </summary>
	[RequireComponent(typeof(Screen))]
	public class CoinStoreScreen : MonoBehaviour, ICoinStoreScreen {
		const float PACK_ROW_HEIGHT = 90f;

		public GameObject packTemplate;
		public tk2dUIItem closeButton;

		public Action<CoinPackData, string> onStorePurchase { get; set; }
		public event Action onCoinStoreClosed;
		public Vector3 PurchasedItemPosition { get; private set; }

		public CoinStoreType type {
			get { return CoinStoreType.COIN_STORE; }
		}

		void Awake() {
			closeButton.OnClick += delegate() { GetComponent<Screen>().Close(); };
		}

		void OnDestroy() {
			if (onCoinStoreClosed != null) {
				onCoinStoreClosed();
			}
		}

		/// <summary>A row for each pack.</summary>
		public void Construct(List<CoinPackData> packs) {
			AddPackItems(packTemplate, packs, buy);
		}

		void buy(CoinPackData pack, GameObject item) {
			BillingManager.sharedManager().Buy(item.GetComponent<CoinPackID>().coinPackID, delegate(PurchasableItem purchased, string receipt) {
				// The store may have been closed before the purchase came through.
				if (item != null) {
					PurchasedItemPosition = item.transform.position;
				}
				if (onStorePurchase != null) {
					onStorePurchase(pack, receipt);
				}
			});
		}

		/// <summary>
		/// Lays out a row per pack from the template (which is hidden), one below the other: Pack1, Pack2... each with
		/// its CoinsLabel, PriceLabel and BuyButton, and the pack's id on its CoinPackID.
		/// </summary>
		public static void AddPackItems(GameObject template, List<CoinPackData> packs, Action<CoinPackData, GameObject> onBuy) {
			template.SetActive(false);
			for (int i = 0; i < packs.Count; i++) {
				CoinPackData pack = packs[i];
				GameObject item = (GameObject)Instantiate(template, template.transform.parent);
				item.name = "Pack" + (i + 1);
				item.transform.localPosition = template.transform.localPosition + new Vector3(0f, -PACK_ROW_HEIGHT * i, 0f);
				item.GetComponent<CoinPackID>().setCoinPackID(pack.coinPackTag);
				item.transform.Find("CoinsLabel").GetComponent<tk2dTextMesh>().text = Tools.getNumericFormatString(pack.totalCoins);
				item.transform.Find("PriceLabel").GetComponent<tk2dTextMesh>().text = "$" + pack.dollars.ToString("0.00", CultureInfo.InvariantCulture);
				item.transform.Find("BuyButton").GetComponent<tk2dUIItem>().OnClick += delegate() { onBuy(pack, item); };
				item.SetActive(true);
			}
		}
	}
}
