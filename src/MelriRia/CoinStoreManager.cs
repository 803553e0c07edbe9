using System.Collections.Generic;
using UnityEngine;

namespace MelriRia {
	/// <summary>Opens the coin store (one at a time) and reports the purchases made in the store and the offers.</summary>
	public class CoinStoreManager : MonoBehaviour {
		public const string COIN_STORE_PREFAB_NAME = "CoinStore";
		public const string COIN_PACKS_DATA = "CoinPacks";
		public const string SALE_PROMO_PREFAB_NAME = "SalePromo";
		public const string SLIDING_OFFER_SOURCE = "SLIDING_OFFER";
		public const string SINGLE_PACK_SOURCE = "SINGLE_PACK";
		public const string DYNAMIC_NO_MORE_COINS_SOURCE = "DYNAMIC_NO_MORE_COINS";

		public static CoinStoreManager instance;

		public bool isCoinStoreOpen { get; private set; }

		/// <summary>No store is open, and the billing service is up and sells one of the game's packs.</summary>
		public bool canStoreBeDsiplayed {
			get { return !isCoinStoreOpen && BillingManager.sharedManager().isBillerReady() && getStorePacks().Count > 0; }
		}

		void Awake() {
			instance = this;
		}

		/// <summary>Null when the store cannot be displayed.</summary>
		public ICoinStoreScreen getCoinStore(string tag, GameObject parent) {
			if (!canStoreBeDsiplayed) {
				return null;
			}
			GameObject store = (GameObject)Instantiate(ResourceManager.sharedManager.LoadPrefab(COIN_STORE_PREFAB_NAME, tag));
			store.transform.SetParent(parent.transform, false);
			CoinStoreScreen screen = store.GetComponent<CoinStoreScreen>();
			screen.Construct(getStorePacks());
			isCoinStoreOpen = true;
			screen.onCoinStoreClosed += delegate() {
				isCoinStoreOpen = false;
			};
			return screen;
		}

		/// <summary>The packs of the game's pack list (a JSON array of {id, usd, coins, free_coins}) that the billing service sells.</summary>
		List<CoinPackData> getStorePacks() {
			List<CoinPackData> packs = new List<CoinPackData>();
			foreach (JSONObject pack in new JSONObject(Resources.Load<TextAsset>(COIN_PACKS_DATA).text).list) {
				string id = pack.GetField("id").str;
				if (BillingManager.sharedManager().hasItem(id)) {
					packs.Add(new CoinPackData(id, pack.GetField("usd").n, (int)pack.GetField("coins").n, (int)pack.GetField("free_coins").n));
				}
			}
			return packs;
		}

		/// <summary>Reports a paid pack to analytics and has the server validate its receipt.</summary>
		public static void ReportPurchase(Player player, CoinPackData pack, string receipt, string source, string placement) {
			Dictionary<string, string> parameters = new Dictionary<string, string> {
				{"pack", pack.coinPackTag},
				{"dollars", pack.dollars.ToString()},
				{"total_coins", pack.totalCoins.ToString()},
				{"source", source},
				{"placement", placement}
			};
			AnalyticsManager.sharedManager().reportEvent(Reporter.PURCHASE_EVENT, Reporter.makeStandardReportWithParameters(player, parameters));
			PurchaseValidator.validatePurchase(player, pack, receipt, null, delegate() {
				LogManager.sharedManager.LogError("The server found the purchase of " + pack.coinPackTag + " invalid");
			});
		}
	}
}
