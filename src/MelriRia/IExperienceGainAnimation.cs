using System;

namespace MelriRia {
	/// <summary>Shows the share of the next level a spin earned; onEnd runs when it is over.</summary>
	public interface IExperienceGainAnimation {
		void ShowExperienceGainAnimation(float percent, Action onEnd);
	}
}
