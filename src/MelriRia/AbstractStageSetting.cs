using System.Collections.Generic;
using UnityEngine;

namespace MelriRia {
	/// <summary>What a stage needs loaded: its prefabs, sounds, text assets, extra prefabs and scenes, by name.</summary>
	public abstract class AbstractStageSetting : MonoBehaviour {
		public abstract List<string> requiredPrefabs { get; }
		public abstract List<string> requiredSounds { get; }
		public abstract List<string> requiredTextAssets { get; }
		public abstract List<string> extraPrefabs { get; }
		public abstract List<string> requiredScenes { get; }
	}
}
