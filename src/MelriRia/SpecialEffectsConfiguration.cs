/*
 * A serializable pair of on/off switches for special effects.
 */
namespace MelriRia {
	[System.Serializable]
	public class SpecialEffectsConfiguration {
		public bool hasExperienceGainAnimation;
		public bool showLineWinAmount;
	}
}
