using UnityEngine;

namespace MelriRia {
	/// <summary>Shows how many cells changed when the free spins switched to the feature reels.</summary>
	public class FreeSpinsConstReelChangeDisplayer : SideExperienceDisplayer {
		FreeSpinsConstReelChangeDisplayer(GameObject parent, string tag) : base(SideExperienceDataType.SCATTER_CHANGE_REEL_EXPERIENCE, "FreeSpinsReelChange", tag, parent) {
		}

		public static FreeSpinsConstReelChangeDisplayer Create(GameObject parent, MachineSettings settings) {
			return new FreeSpinsConstReelChangeDisplayer(parent, settings.MACHINE_TAG);
		}
	}
}
