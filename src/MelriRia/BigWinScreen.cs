using System;

namespace MelriRia {
	/// <summary>A big, mega or ultra win screen: it shows the amount until the player collects it.</summary>
	public class BigWinScreen : CollectScreen, IBigWinScreen {
		public long WinAmount {
			set { amount = value; }
		}

		public void Show(Action onClosed) {
			onCollect = onClosed;
			gameObject.SetActive(true);
		}
	}
}
