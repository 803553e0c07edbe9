using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MelriRia.Analytics;
using ChartboostSDK;

namespace MelriRia {
	/// <summary>
	/// Ads and promotions by placement. Offers, sale promos, house interstitials and the more-games list come from
	/// the game's promotion data on the game server; the third-party networks behind it (AdNetworks) have no ads but
	/// the in-play ad that data names.
	/// Nothing is shown during a stage transition, and sliding offers wait while they are paused.
	/// </summary>
	public class AdManager : MonoBehaviour {
		public const string LEVEL_UP_PLACEMENT = "level_up";
		public const string ENTER_MACHINE_SLIDER_PLACEMENT = "enter_machine";
		public const string EXIT_MACHINE_PLACEMENT = "exit_machine";
		public const string NO_MORE_COINS_PLACEMENT = "no_more_coins";
		public const string MORE_GAMES_PLACEMENT = "more_games";

		public const string SLIDING_OFFER_PROMOTION_TYPE = GeneralConstants.SLIDING_OFFER_PROMOTION_TYPE;
		/// <summary>Single-pack offers, which the machine shows on a SinglePackScreen.</summary>
		public const string SPECIAL_GIFT_PROMOTION_TYPE = GeneralConstants.SINGLE_PACK_PROMOTION_TYPE;
		public const string FB_CONNECT_PROMOTION_TYPE = "fb_connect";
		public const string SALE_PROMOTION_TYPE = "sale";

		const string PROMOTION_SERVER_CALL = "get-promotion";
		const string INTERSTITIAL_SERVER_CALL = "get-interstitial";
		const string MORE_GAMES_SERVER_CALL = "get-more-games";

		public static AdManager instance;
		public static bool wasDestroyed;

		public event Action<Texture2D, InterstitialData> onShowNetworkInterstital;
		public event Action<IPromotionData, string> onShowPromotion;
		public event Action<Texture2D> onSalePromoDisplay;

		bool inTransition;
		bool slidingOffersPaused;
		readonly List<KeyValuePair<IPromotionData, string>> heldSlidingOffers = new List<KeyValuePair<IPromotionData, string>>();
		List<MoreGamesTileData> moreGamesTiles = new List<MoreGamesTileData>();

		void Awake() {
			instance = this;
			wasDestroyed = false;
		}

		void OnDestroy() {
			wasDestroyed = true;
		}

		public void startTransition() {
			inTransition = true;
		}

		public void endTransition() {
			inTransition = false;
		}

		/// <summary>The game's own interstitial for the placement, else, when allowed, a network's.</summary>
		public void ShowInterstitial(string placement, bool allowNetworkAds) {
			if (inTransition) {
				return;
			}
			request(INTERSTITIAL_SERVER_CALL, placement, delegate(JSONObject reply) {
				if (reply == null || !reply.hasFieldOfType("image_url", JSONObject.Type.STRING) || !reply.hasFieldOfType("ad_url", JSONObject.Type.STRING)) {
					if (allowNetworkAds && AdNetworks.ShowInterstitial(placement)) {
						InterstitialManager.sharedManager().reportInterstitialShown(AppEnvironment.instance.player, placement, InterstitialManager.InterstitialSource.NETWORK);
					}
					return;
				}
				AdData ad = new AdData();
				ad.ImageURL = reply.GetField("image_url").str;
				ad.AdURL = reply.GetField("ad_url").str;
				if (reply.hasFieldOfType("duration", JSONObject.Type.NUMBER)) {
					ad.Duration_Sec = (int)reply.GetField("duration").n;
				}
				CachingManager.instance.LoadImageFromCacheOrWeb(ad.ImageURL, this, delegate(Texture2D texture, object sender) {
					if (onShowNetworkInterstital != null) {
						onShowNetworkInterstital(texture, new InterstitialData(placement, ad));
					}
				}, null);
			});
		}

		/// <summary>Raises the placement's offer once its image is loaded (a sale promo: its image).</summary>
		public void showPromotion(string placement) {
			if (inTransition) {
				return;
			}
			request(PROMOTION_SERVER_CALL, placement, delegate(JSONObject reply) {
				if (reply == null || !reply.hasFieldOfType("type", JSONObject.Type.STRING)) {
					return;
				}
				string type = reply.GetField("type").str;
				if (type == SALE_PROMOTION_TYPE && reply.hasFieldOfType("promo_img", JSONObject.Type.STRING)) {
					CachingManager.instance.LoadImageFromCacheOrWeb(reply.GetField("promo_img").str, this, delegate(Texture2D texture, object sender) {
						if (onSalePromoDisplay != null) {
							onSalePromoDisplay(texture);
						}
					}, null);
					return;
				}
				IPromotionData data = null;
				if (type == SLIDING_OFFER_PROMOTION_TYPE) {
					data = new SlidingOfferDealData();
				} else if (type == SPECIAL_GIFT_PROMOTION_TYPE) {
					data = new SinglePackDealData();
				}
				if (data != null) {
					data.loadData(reply, placement, raisePromotion, null);
				}
			});
		}

		public void PauseShowingSlidingOffers() {
			slidingOffersPaused = true;
		}

		public void ContinueShowingSlidingOffers() {
			slidingOffersPaused = false;
			List<KeyValuePair<IPromotionData, string>> held = new List<KeyValuePair<IPromotionData, string>>(heldSlidingOffers);
			heldSlidingOffers.Clear();
			foreach (KeyValuePair<IPromotionData, string> offer in held) {
				raisePromotion(offer.Key, offer.Value);
			}
		}

		/// <summary>Calls back with the wall's background and the games' images, in the order of getMoreGamesTilesList.</summary>
		public void showMoreGames(Action<Texture2D, List<Texture2D>> onLoaded) {
			request(MORE_GAMES_SERVER_CALL, MORE_GAMES_PLACEMENT, delegate(JSONObject reply) {
				if (reply == null || !reply.hasFieldOfType("background", JSONObject.Type.STRING) || !reply.hasFieldOfType("games", JSONObject.Type.ARRAY)) {
					return;
				}
				List<MoreGamesTileData> tiles = reply.GetField("games").list.Select(game => new MoreGamesTileData(game.GetField("name").str, game.GetField("image").str, game.GetField("url").str, null)).ToList();
				List<string> urls = new List<string> { reply.GetField("background").str };
				urls.AddRange(tiles.Select(tile => tile.imageUrl));
				loadImages(urls, new List<Texture2D>(), delegate(List<Texture2D> images) {
					List<Texture2D> textures = images.GetRange(1, tiles.Count);
					// The in-play ad the promotion data names, from the in-play ad network, ends the wall.
					if (reply.hasFieldOfType("in_play", JSONObject.Type.OBJECT)) {
						JSONObject ad = reply.GetField("in_play");
						CBInPlay inPlay = new CBInPlay(AdNetworks.InPlayAd(ad.GetField("name").str, ad.GetField("icon").str), AdNetworks.InPlayPlugin);
						tiles.Add(new MoreGamesTileData(inPlay.appName, null, null, inPlay));
						textures.Add(inPlay.appIcon);
					}
					moreGamesTiles = tiles;
					onLoaded(images[0], textures);
				});
			});
		}

		public List<MoreGamesTileData> getMoreGamesTilesList() {
			return moreGamesTiles;
		}

		void raisePromotion(IPromotionData data, string placement) {
			if (data.promotionType == SLIDING_OFFER_PROMOTION_TYPE && slidingOffersPaused) {
				heldSlidingOffers.Add(new KeyValuePair<IPromotionData, string>(data, placement));
			} else if (onShowPromotion != null) {
				onShowPromotion(data, placement);
			}
		}

		/// <summary>One after the other; a failed image ends it without a call back.</summary>
		void loadImages(List<string> urls, List<Texture2D> loaded, Action<List<Texture2D>> onDone) {
			if (loaded.Count == urls.Count) {
				onDone(loaded);
				return;
			}
			CachingManager.instance.LoadImageFromCacheOrWeb(urls[loaded.Count], this, delegate(Texture2D texture, object sender) {
				loaded.Add(texture);
				loadImages(urls, loaded, onDone);
			}, null);
		}

		/// <summary>Asks the server for the placement's promotion data: the reply when it says success, else null.</summary>
		void request(string endpoint, string placement, Action<JSONObject> onReply) {
			ServerRequest request = Reporter.getStandardServerRequest(AppEnvironment.instance.player);
			request.addField("placement", placement);
			request.sendRequest(endpoint, delegate(ServerResponse response) {
				JSONObject reply = new JSONObject(response.text);
				bool success = reply && reply.hasFieldOfType("success", JSONObject.Type.BOOL) && reply.GetField("success").b;
				onReply(success ? reply : null);
			}, delegate(ServerResponse response) {
				onReply(null);
			});
		}
	}
}
