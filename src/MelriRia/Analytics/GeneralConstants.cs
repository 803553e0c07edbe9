namespace MelriRia.Analytics {
	/// <summary>The kinds of server offers, as the promotion data names them.</summary>
	public static class GeneralConstants {
		public const string SINGLE_PACK_PROMOTION_TYPE = "single_pack";
		public const string SLIDING_OFFER_PROMOTION_TYPE = "sliding_offer";
	}
}
