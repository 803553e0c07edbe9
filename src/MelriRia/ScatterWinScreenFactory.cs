using System;
using UnityEngine;

namespace MelriRia {
	/// <summary>Opens the scatter screen that shows a free-spin award.</summary>
	public static class ScatterWinScreenFactory {
		public const string PREFAB_NAME = "WinScatterScreen";

		/// <summary>On machines that use scenes, the screen is the one the scatter scene brought.</summary>
		public static IScatterWinScreen Create(MachineSettings settings, IWin win, GameObject parent, Action<IWin> onComplete) {
			IScatterWinScreen screen = settings.data.useScenesInsteadOfScreens
				? UnityEngine.Object.FindObjectOfType<WinScatterScreen>()
				: Screen.Open<IScatterWinScreen>(PREFAB_NAME, settings.MACHINE_TAG, parent);
			screen.Construct(settings, win, onComplete);
			return screen;
		}
	}
}
