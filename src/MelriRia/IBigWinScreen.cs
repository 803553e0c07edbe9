using System;

namespace MelriRia {
	/// <summary>A big, mega or ultra win screen; onClosed runs when the player has closed it.</summary>
	public interface IBigWinScreen {
		void Show(Action onClosed);
	}
}
