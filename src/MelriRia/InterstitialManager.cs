using System.Collections.Generic;

namespace MelriRia {
	/// <summary>Reports the interstitials shown, with where they came from.</summary>
	public class InterstitialManager {
		/// <summary>MELRIRIA: the game's own (house) interstitials; NETWORK: a third-party ad network's.</summary>
		public enum InterstitialSource {
			MELRIRIA,
			NETWORK
		}

		static InterstitialManager manager;

		public static InterstitialManager sharedManager() {
			if (manager == null) {
				manager = new InterstitialManager();
			}
			return manager;
		}

		public void reportInterstitialShown(IPlayer player, string placement, InterstitialSource source) {
			Dictionary<string, string> parameters = new Dictionary<string, string> {
				{"placement", placement},
				{"source", source.ToString()}
			};
			AnalyticsManager.sharedManager().reportEvent(Reporter.INTERSTITIAL_SHOWN_EVENT_TAG, Reporter.makeStandardReportWithParameters(player, parameters));
		}
	}
}
