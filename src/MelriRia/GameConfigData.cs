using System.Collections.Generic;

namespace MelriRia {
	/// <summary>The game's configuration values, as the GameConfig prefab holds them.</summary>
	[System.Serializable]
	public class GameConfigData {
		public string APP_ID;
		public string APP_NAME;
		public string APP_VERSION;
		public long STARTING_BALANCE;
		/// <summary>The game server's address, e.g. "http://127.0.0.1:8000"; GAME_SERVER_URL replaces it when set.</summary>
		public string SERVER_URL;
		public List<AssetBundleConfiguration> ASSET_BUNDLE_CONFIGURATIONS = new List<AssetBundleConfiguration>();
		/// <summary>Whether the game has a lobby stage to go back to from a machine.</summary>
		public bool HAS_LOBBY;
		/// <summary>Whether stages change through the LoadingManager rather than in place.</summary>
		public bool HAS_STAGE_LOADER;
		/// <summary>The stage opened at start, and the one a machine goes back to.</summary>
		public string FIRST_STAGE;
		/// <summary>Every stage and what opens it.</summary>
		public List<StageRequirements> STAGES_REQUIREMENTS = new List<StageRequirements>();

		/// <summary>Null for an unknown stage.</summary>
		public StageRequirements getStageRequirements(string stageName) {
			return STAGES_REQUIREMENTS.Find(x => x.stageName == stageName);
		}

		/// <summary>The asset bundle a stage comes in (named as the stage); null for an unknown stage.</summary>
		public AssetBundleConfiguration getStageConfiguration(string stageName) {
			return ASSET_BUNDLE_CONFIGURATIONS.Find(x => x.name == stageName);
		}
	}
}
