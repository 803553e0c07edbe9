using UnityEngine;

namespace MelriRia {
	/// <summary>Draws a bonus score from the fixed set of its type.</summary>
	public class FixedOptionBonusScoreGenerator {
		int[] options;

		public FixedOptionBonusScoreGenerator(FixedOptionBonusType type) {
			switch (type) {
				case FixedOptionBonusType.SMALL: options = new[] {10, 20, 30, 50}; break;
				case FixedOptionBonusType.MEDIUM: options = new[] {25, 50, 75, 100}; break;
				default: options = new[] {50, 100, 150, 250}; break;
			}
		}

		public int GenerateBonusScore() {
			return options[Random.Range(0, options.Length)];
		}
	}
}
