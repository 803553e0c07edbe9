using System;
using UnityEngine;

namespace MelriRia {
	/// <summary>Shows the level reached and its coin bonus; onClosed runs when the player collects it.</summary>
	public class AbstarctLevelUpScreen : CollectScreen {
		public const string PREFAB_NAME = "LevelUpScreen";

		public tk2dTextMesh levelLabel;

		/// <summary>With useScene the screen is the one the level-up scene brought; otherwise its prefab opens.</summary>
		public static AbstarctLevelUpScreen Create(bool useScene, int newLevel, long reward, string tag, Action onClosed) {
			var screen = useScene ? FindObjectOfType<AbstarctLevelUpScreen>() : Screen.Open<AbstarctLevelUpScreen>(PREFAB_NAME, tag, null);
			screen.levelLabel.text = newLevel.ToString();
			screen.amount = reward;
			screen.onCollect = onClosed;
			return screen;
		}
	}
}
