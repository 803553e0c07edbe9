namespace MelriRia {
	/// <summary>The kind of coin store, reported as the source of its purchases.</summary>
	public enum CoinStoreType {
		COIN_STORE
	}
}
