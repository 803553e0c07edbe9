namespace MelriRia {
	/// <summary>An asset bundle the game may download; version 0 means it is never downloaded.</summary>
	[System.Serializable]
	public class AssetBundleConfiguration {
		public string name;
		public int version;
		public AssetBundleType assetBundleType;

		public int getVersion() {
			return version;
		}
	}
}
