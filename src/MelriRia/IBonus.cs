using System;

namespace MelriRia {
	/// <summary>A bonus game: it plays from the pre-rolled score and reports the score it pays (onBonusEnd).</summary>
	public interface IBonus {
		bool ShouldShowInstructions { get; set; }
		void SetResourceRequestTag(string tag);
		void SetBonusDenominator(int denominator);
		void StartBonus(int scoreAmount, Action<int> onBonusEnd);
	}
}
