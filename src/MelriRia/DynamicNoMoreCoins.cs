/*
 * Fetches a coin-pack promotion from the server, keeps it only when every offered pack checks out,
 * and then hands its image to the caller. pollServer sends the request, and onFetchComplete parses
 * the reply. If every pack is complete and known to BillingManager, it replaces coinPacks and
 * promotionTextureUrl and starts caching the image. promoTextureLoaded keeps that image in
 * noMoreCoinsTexture. isReadyToDisplay gates loadDynamicNoMoreCoinsTexture, so the texture is only
 * offered after a poll has stored packs and an image.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using MelriRia;
using MelriRia.Analytics;

namespace MelriRia {
	public class DynamicNoMoreCoins {
		Texture2D noMoreCoinsTexture;

		string promotionTextureUrl = "";
		List<CoinPackData> coinPacks = new List<CoinPackData>();

		public bool isReadyToDisplay {
			get {
				// Needs at least one pack, plus either the cached image at the stored URL or a
				// texture already kept in memory.
				return (CachingManager.instance.hasImageInCache (promotionTextureUrl) || noMoreCoinsTexture != null) && coinPacks.Count > 0;
			}
		}

		public void loadDynamicNoMoreCoinsTexture(Action<Texture2D> onLoad, Action onLoadFailed){

			// When not ready, only an error is logged, and neither onLoad nor onLoadFailed is
			// called.
			if (this.isReadyToDisplay) {
				if(noMoreCoinsTexture != null){
					onLoad(this.noMoreCoinsTexture);
				}else{
					// The texture is in the cache but not in memory, so it is loaded again. These
					// callbacks do not check the sender.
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

		public List<CoinPackData> getCoinPacks(){
			return this.coinPacks;
		}

		public void pollServer(IPlayer player){
			// The reply arrives later, in onFetchComplete, or in defaultOnFetchFailed if sending
			// fails.
			Reporter.getStandardServerRequest(player).sendRequest("get-promo-status", onFetchComplete, defaultOnFetchFailed);
		}

		void onFetchComplete(ServerResponse www){
			LogManager.instance.Log(www.text);
			JSONObject json = new JSONObject(www.text);
			bool parseSuccessful = false;

			if (json) {
				bool successfulRequest = false;
				if (json.hasFieldOfType ("success", JSONObject.Type.BOOL)) {
					var jsonSuccess = json.GetField ("success");
					successfulRequest = jsonSuccess.b;
				}

				// A missing "success" field, or one that is not a BOOL, counts as false, and the
				// reply is ignored.
				if (successfulRequest) {

					if (json.hasFieldOfType("active", JSONObject.Type.ARRAY)){
						if (json.hasFieldOfType ("promo_img", JSONObject.Type.STRING)) {
							var jsonActive = json.GetField ("active");

							bool goodCoinPackData = false;

							List<CoinPackData> packs = new List<CoinPackData>();
							// A bad pack is skipped with continue rather than ending the loop, so
							// the count check below can detect it.
							for (int i = 0; i < jsonActive.Count; i++) {
								var pack = jsonActive [i];

								string productID = "";
								if (pack.hasFieldOfType ("id", JSONObject.Type.STRING)) {
									productID = pack.GetField ("id").str;
									// A product ID that BillingManager does not have drops the
									// pack without logging anything.
									if (!BillingManager.sharedManager ().hasItem (productID)) {
										continue;
									}
								} else {
									LogManager.instance.LogError ("Dynamic NoMoreCoins data does not include a product ID");
									continue;
								}

								double price = 0.0;
								if (pack.hasFieldOfType ("usd", JSONObject.Type.NUMBER)) {
									price = pack.GetField ("usd").f;
								} else {
									LogManager.instance.LogError ("Dynamic NoMoreCoins data does not include a price");
									continue;
								}

								int bonusCoins = 0;
								if (pack.hasFieldOfType ("coins", JSONObject.Type.NUMBER)) {
									// The cast truncates toward zero, so 2.9 becomes 2.
									bonusCoins = (int)pack.GetField ("coins").n;
								} else {
									LogManager.instance.LogError ("Dynamic NoMoreCoins data does not include a bonus coins");
									continue;
								}

								int totalCoins = 0;
								if (pack.hasFieldOfType ("total_coins", JSONObject.Type.NUMBER)) {
									totalCoins = (int)pack.GetField ("total_coins").n;
								} else {
									LogManager.instance.LogError ("Dynamic NoMoreCoins data does not include a bonus coins");
									continue;
								}

								CoinPackData tempPack = new CoinPackData (productID, price, bonusCoins, totalCoins);
								packs.Add (tempPack);
							}
							// This is all or nothing: with three packs and one unknown ID, 2 != 3
							// and the whole reply is dropped, leaving earlier packs in place. An
							// empty array passes (0 == 0) but leaves isReadyToDisplay false.
							if (packs.Count == jsonActive.Count) {
								goodCoinPackData = true;
							}

							if (goodCoinPackData) {
								coinPacks = packs;
								var texURL = json.GetField ("promo_img");
								promotionTextureUrl = texURL.str;

								parseSuccessful = true;
								// This instance is passed as the sender so promoTextureLoaded can
								// tell its own result apart.
								CachingManager.instance.LoadImageFromCacheOrWeb(promotionTextureUrl, this, promoTextureLoaded, promoTextureLoadFailed);
							}
						}
					}
				}
			}

			if (!parseSuccessful) {
				LogManager.instance.LogError ("Server said this guy is eligble for a Dynamic NMC, but the JSON was either malformed or some fields were missing");
			} else {
				LogManager.instance.Log ("Successfully parsed the NMC from the server");
			}
		}

		static void defaultOnFetchFailed(ServerResponse www){
			LogManager.instance.LogWarnning ("The NMC request failed to be sent to the server after a number of attempts");
		}

		void promoTextureLoaded(Texture2D texture, object sender){
			// Only results tagged with this instance are kept.
			if (sender == this) {
				this.noMoreCoinsTexture = texture;
			}
		}

		void promoTextureLoadFailed(object sender){
			if (sender == this) {
				LogManager.sharedManager.LogError ("Promotion Texture failed to load after NMC metadata validated");
			}
		}
	}
}
