using System;
using UnityEngine;

namespace MelriRia {
	/// <summary>Shows a jackpot win; onClosed runs when the player collects it.</summary>
	public class AbstractJackpotWinScreen : CollectScreen {
		public const string PREFAB_NAME = "JackpotWinScreen";

		public static AbstractJackpotWinScreen Create(string tag, GameObject parent, long amount, Action onClosed) {
			var screen = Screen.Open<AbstractJackpotWinScreen>(PREFAB_NAME, tag, parent);
			screen.amount = amount;
			screen.onCollect = onClosed;
			return screen;
		}
	}
}
