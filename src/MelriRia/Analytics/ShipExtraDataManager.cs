namespace MelriRia.Analytics {
	/// <summary>The server call that validates a purchase, and the names of the purchase fields it takes.</summary>
	public static class ShipExtraDataManager {
		public const string PURCHASE_VALIDATION_SERVER_CALL = "validate-purchase";
		public const string PACKAGE_VALUE_KEY = "package";
		public const string TOTAL_COINS_VALUE_KEY = "total_coins";
		public const string DOLLARS_VALUE_KEY = "dollars";
		public const string RECIEPT_VALUE_KEY = "receipt";
	}
}
