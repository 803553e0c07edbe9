namespace MelriRia {
	/// <summary>What an asset bundle holds: the lobby or a machine.</summary>
	public enum AssetBundleType {
		Lobby,
		Machine
	}
}
