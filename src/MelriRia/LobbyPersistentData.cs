using System.Collections.Generic;
using UnityEngine;

namespace MelriRia {
	/// <summary>The stages opened or unlocked this session; it lives on the boot object, so it outlives every stage.</summary>
	public class LobbyPersistentData : MonoBehaviour {
		public static LobbyPersistentData instance;

		readonly HashSet<string> openStages = new HashSet<string>();

		void Awake() {
			instance = this;
		}

		public bool IsStageOpen(string stageName) {
			return openStages.Contains(stageName);
		}

		public void SetStageUnlocked(string stageName) {
			openStages.Add(stageName);
		}
	}
}
