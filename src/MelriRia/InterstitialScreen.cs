using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// A house interstitial: the ad's image for its duration, then it closes. A tap on the ad opens its link; the
	/// close button ends it early.
	/// </summary>
	[RequireComponent(typeof(Screen))]
	public class InterstitialScreen : MonoBehaviour {
		public tk2dUIItem adButton;
		public tk2dUIItem closeButton;

		public Texture2D adTexture;
		InterstitialData data;
		Player player;

		void Awake() {
			adButton.OnClick += openAd;
			closeButton.OnClick += close;
		}

		public void loadInterstitial(Texture2D texture, InterstitialData data, Player player) {
			adTexture = texture;
			this.data = data;
			this.player = player;
			StartCoroutine(closeAfter(data.ad.Duration_Sec));
		}

		IEnumerator closeAfter(float seconds) {
			yield return new WaitForSeconds(seconds);
			close();
		}

		void openAd() {
			Application.OpenURL(data.ad.AdURL);
			AnalyticsManager.sharedManager().reportEvent(Reporter.INTERSTITIAL_CLICKED_EVENT_TAG,
				Reporter.makeStandardReportWithParameters(player, new Dictionary<string, string> { {"placement", data.placement} }));
			close();
		}

		void close() {
			GetComponent<Screen>().Close();
		}
	}
}
