using System;
using UnityEngine;

namespace MelriRia {
	/// <summary>Shows what a bonus game paid; onClosePressed runs when the player collects it.</summary>
	public class WinBonusScreen : CollectScreen {
		public const string PREFAB_NAME = "WinBonusScreen";

		public event Action onClosePressed;

		public static WinBonusScreen Create(string tag, GameObject parent) {
			var screen = Screen.Open<WinBonusScreen>(PREFAB_NAME, tag, parent);
			screen.onCollect = () => {
				if (screen.onClosePressed != null) {
					screen.onClosePressed();
				}
			};
			return screen;
		}

		public long BonusWin {
			set { amount = value; }
		}
	}
}
