using System;

namespace MelriRia {
	/// <summary>A screen that shows a scatter's free-spin award and reports the win when the player closes it.</summary>
	public interface IScatterWinScreen {
		void Construct(MachineSettings machineSettings, IWin win, Action<IWin> onComplete);
	}
}
