/*
 * Asks the server to validate a coin-pack purchase, sending the standard player report plus the
 * pack tag, total coins, dollar price and receipt. onValidPurchase runs when the reply's success
 * is true, and onInvalidPurchase runs when it is false. If the reply is not JSON, has no success
 * field, or the send fails, neither callback runs, because no failure handler is given to
 * sendRequest.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using MelriRia;
using MelriRia.Analytics;

namespace MelriRia {
	public class PurchaseValidator  {

		public static void validatePurchase(Player player, CoinPackData pack, string reciept, Action onValidPurchase, Action onInvalidPurchase){
			Dictionary<string, string> request = Reporter.makeStandardReport(player);

			Dictionary<string, string> extraPurchasevals = new Dictionary<string,string>(){
				{ShipExtraDataManager.PACKAGE_VALUE_KEY, pack.coinPackTag},
				{ShipExtraDataManager.TOTAL_COINS_VALUE_KEY, pack.totalCoins.ToString()},
				{ShipExtraDataManager.DOLLARS_VALUE_KEY, pack.dollars.ToString()},
				{ShipExtraDataManager.RECIEPT_VALUE_KEY, reciept}
			};

			ServerRequest achievementRequest = ServerRequest.createRequest ();

			achievementRequest.addFields (request);


			achievementRequest.addFields (extraPurchasevals);

			achievementRequest.sendRequest (ShipExtraDataManager.PURCHASE_VALIDATION_SERVER_CALL, delegate(ServerResponse www) {
				Debug.Log("Achievement Dispatched (Info anyways): "+www.text);

				JSONObject json = new JSONObject(www.text);
				if(json){
					JSONObject success = json.GetField("success");
					// A missing "success" field gives no object here, so neither callback fires.
					if(success){
						if(success.b){
							if(onValidPurchase != null){
								onValidPurchase();
							}
						}else{
							if(onInvalidPurchase != null){
								onInvalidPurchase();
							}
						}
					}
				}
			});
		}
	}
}
