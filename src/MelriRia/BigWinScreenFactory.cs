using UnityEngine;

namespace MelriRia {
	/// <summary>Opens the screen of a big win's tier, hidden until Show.</summary>
	public static class BigWinScreenFactory {
		public const string BIG_WIN_PREFAB_NAME = "BigWinScreen";
		public const string MEGA_WIN_PREFAB_NAME = "MegaWinScreen";
		public const string ULTRA_WIN_PREFAB_NAME = "UltraWinScreen";

		/// <summary>On machines that use scenes, the screen is the one the tier's scene brought.</summary>
		public static IBigWinScreen Create(MachineSettings settings, BIG_WIN_TYPE type, long amount, GameObject parent) {
			BigWinScreen screen;
			if (settings.data.useScenesInsteadOfScreens) {
				screen = Object.FindObjectOfType<BigWinScreen>();
			} else {
				string prefabName = type == BIG_WIN_TYPE.ULTRA_WIN ? ULTRA_WIN_PREFAB_NAME : type == BIG_WIN_TYPE.MEGA_WIN ? MEGA_WIN_PREFAB_NAME : BIG_WIN_PREFAB_NAME;
				screen = Screen.Open<BigWinScreen>(prefabName, settings.MACHINE_TAG, parent);
			}
			screen.WinAmount = amount;
			screen.gameObject.SetActive(false);
			return screen;
		}
	}
}
