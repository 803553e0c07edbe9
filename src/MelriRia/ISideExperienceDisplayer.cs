using System;

namespace MelriRia {
	/// <summary>Shows one side experience on the machine: its state, and what it did on a spin.</summary>
	public interface ISideExperienceDisplayer {
		void SetOnDisplayWinGain(Action<long> onDisplayWinGain);
		bool hasSideExperienceToDisplay(IWin win);
		/// <summary>onDone gets the coins the display adds to the win label.</summary>
		void DisplaySideExperience(IWin win, Action<long> onDone);
		void DisplaySideExperienceOnSpinStart(ISpinResult spinResult);
		void DisplaySideExperienceOnSpinEnd();
		void DisplayInitialState(ResultSet resultSet);
		/// <summary>True when leaving the machine now would lose progress.</summary>
		bool shouldPromptProgressLossOnExit();
		void OnMachineExit();
	}
}
