namespace MelriRia {
	/// <summary>A house interstitial to show at a placement.</summary>
	public class InterstitialData {
		public readonly string placement;
		public readonly AdData ad;

		public InterstitialData(string placement, AdData ad) {
			this.placement = placement;
			this.ad = ad;
		}
	}
}
