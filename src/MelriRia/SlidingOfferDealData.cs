using UnityEngine;
using System.Linq;
using System;
using MelriRia;
using MelriRia.Analytics;

namespace MelriRia {
	/// <summary>
	/// A sliding-panel coin offer. It parses and loads the same way as SinglePackDealData but names
	/// a different prefab and promotion type.
	/// </summary>
	public class SlidingOfferDealData : IPromotionData {
		public Texture2D singlePackTexture;
		public CoinPackData coinPack;
		string promotionTextureUrl;
		string promotionTypeName = GeneralConstants.SLIDING_OFFER_PROMOTION_TYPE;
		string promotionPrefabName = "SlidingOfferDealPromotionPanel";
		string promotionDisplayName = "Sliding Pack Dialog";

		/// <summary>
		/// A null URL means loadData has not yet accepted a pack, so the cache is not queried.
		/// </summary>
		public bool isReadyToDisplay {
			get {
				return (promotionTextureUrl != null && (CachingManager.instance.hasImageInCache (promotionTextureUrl) || singlePackTexture != null)) && coinPack != null;
			}
		}

		public string promotionType {
			get {
				return promotionTypeName;
			}
		}

		public string prefabName {
			get {
				return promotionPrefabName;
			}
		}

		public string promotionName {
			get {
				return promotionDisplayName;
			}
		}

		/// <summary>
		/// When not ready, this only logs and neither callback runs.
		/// </summary>
		public void loadPromotionTexture(Action<Texture2D> onLoad, Action onLoadFailed){

			if (this.isReadyToDisplay) {

				if(singlePackTexture != null){
					onLoad(this.singlePackTexture);
				}else{
					CachingManager.instance.LoadImageFromCacheOrWeb(promotionTextureUrl, this, delegate(Texture2D texture, object sender) {
						onLoad(texture);
					}, delegate(object sender) {
						onLoadFailed();
					});
				}
			} else {
				LogManager.sharedManager.LogError("Attempting to load a dynamic No More Coins with either no texture or no coin packs");
			}
		}

		/// <summary>
		/// onSuccess fires only after the promo image has loaded; onFailure when no pack is built
		/// or its image fails to load. The result is reported through the callbacks, not through
		/// the log at the end.
		/// </summary>
		public void loadData(JSONObject data, string placement, Action<IPromotionData, string> onSuccess, Action onFailure){

			bool successs = true;
			// A pack from an earlier call is not offered for this data.
			this.coinPack = null;
			if (data) {
				bool successfulRequest = false;
				if (data.hasFieldOfType ("success", JSONObject.Type.BOOL)) {
					var jsonSuccess = data.GetField ("success");
					successfulRequest = jsonSuccess.b;
				}

				if (successfulRequest) {

					if (data.hasFieldOfType("data", JSONObject.Type.OBJECT)){
						if (data.hasFieldOfType ("promo_img", JSONObject.Type.STRING)) {
							var jsonActive = data.GetField ("data");

							string productID = "";
							if (jsonActive.hasFieldOfType ("id", JSONObject.Type.STRING)) {
								productID = jsonActive.GetField ("id").str;
								// A product unknown to BillingManager marks the data as failed,
								// so no pack is built below.
								if (!BillingManager.sharedManager ().hasItem (productID)) {
									successs = false;
								}
							} else {
								LogManager.instance.LogError ("Dynamic NoMoreCoins data does not include a product ID");
								successs = false;
							}

							double price = 0.0;
							if (jsonActive.hasFieldOfType ("usd", JSONObject.Type.NUMBER)) {
								price = jsonActive.GetField ("usd").f;
							} else {
								LogManager.instance.LogError ("Dynamic NoMoreCoins data does not include a price");
								successs = false;
							}

							int bonusCoins = 0;
							if (jsonActive.hasFieldOfType ("coins", JSONObject.Type.NUMBER)) {
								bonusCoins = (int)jsonActive.GetField ("coins").n;
							} else {
								LogManager.instance.LogError ("Dynamic NoMoreCoins data does not include a bonus coins");
								successs = false;
							}

							int totalCoins = 0;
							if (jsonActive.hasFieldOfType ("total_coins", JSONObject.Type.NUMBER)) {
								totalCoins = (int)jsonActive.GetField ("total_coins").n;
							} else {
								LogManager.instance.LogError ("Dynamic NoMoreCoins data does not include a bonus coins");
								successs = false;
							}
							// The pack is built only when every field was there and the product is known.
							if (successs) this.coinPack = new CoinPackData (productID, price, bonusCoins, totalCoins);
						}
					}

					// coinPack is cleared first, so only a pack built from this data reaches this
					// branch.
					if(this.coinPack != null){

						var texURL = data.GetField ("promo_img");
						promotionTextureUrl = texURL.str;

						// A pack is built only from complete data, so the flag is already true
						// here.
						successs = true;
						// These image callbacks answer only results tagged with this instance.
						// When no pack is built, onFailure is called at the end instead.
						CachingManager.instance.LoadImageFromCacheOrWeb(promotionTextureUrl, this, delegate(Texture2D texture, object sender) {
							if (sender == this) {
								this.singlePackTexture = texture;
								if(onSuccess != null){ onSuccess((SlidingOfferDealData)sender, placement); }
							}	
						}, delegate(object sender) {
							if(sender == this){
								LogManager.sharedManager.LogError ("Promotion Texture failed to load after NMC metadata validated");
								if(onFailure != null){ onFailure(); }
							}
						});
					}
				}
			}

			if (!successs) {
				LogManager.instance.LogError ("Server said this guy is eligble for a Dynamic NMC, but the JSON was either malformed or some fields were missing");
			} else {
				LogManager.instance.Log ("Successfully parsed the NMC from the server");
			}
			if (this.coinPack == null && onFailure != null) { onFailure(); }
		}
	}
}
