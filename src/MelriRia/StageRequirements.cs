using System.Collections.Generic;

namespace MelriRia {
	/// <summary>A stage (a machine or another game) and the asset bundles it needs.</summary>
	[System.Serializable]
	public class StageRequirements {
		public string stageName;
		public int requiredLevel;
		public long requiredBalance;
		public List<string> requiredAssetBundles = new List<string>();

		public List<string> getRequiredAssetBundles() {
			return requiredAssetBundles;
		}
	}
}
