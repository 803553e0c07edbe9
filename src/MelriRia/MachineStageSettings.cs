using UnityEngine;

namespace MelriRia {
	/// <summary>A machine stage's scene settings: the scenes loaded additively when a machine uses scenes for its win screens.</summary>
	public class MachineStageSettings : MonoBehaviour {
		public static readonly string LEVEL_UP_SCENE_NAME = "LevelUpScene";
		public static readonly string BIG_WIN_SCENE_NAME = "BigWinScene";
		public static readonly string MEGA_WIN_SCENE_NAME = "MegaWinScene";
		public static readonly string ULTRA_WIN_SCENE_NAME = "UltraWinScene";
	}
}
