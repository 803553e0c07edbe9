using System.Collections.Generic;

namespace MelriRia {
	/// <summary>The game's configuration values, as the GameConfig prefab holds them.</summary>
	[System.Serializable]
	public class GameConfigData {
		public string APP_ID;
		public string APP_VERSION;
		public long STARTING_BALANCE;
		/// <summary>The game server's address, e.g. "http://127.0.0.1:8000"; GAME_SERVER_URL replaces it when set.</summary>
		public string SERVER_URL;
		public List<AssetBundleConfiguration> ASSET_BUNDLE_CONFIGURATIONS = new List<AssetBundleConfiguration>();
	}
}
