using UnityEngine;

namespace MelriRia {
	/// <summary>Shows the multiplier the wilds gave the win, and the coins it added.</summary>
	public class WildMultiplierSideExperienceDisplayer : SideExperienceDisplayer {
		WildMultiplierSideExperienceDisplayer(GameObject parent, string tag) : base(SideExperienceDataType.WILD_MULTIPLIER, "WildMultiplierSideExperience", tag, parent) {
		}

		public static WildMultiplierSideExperienceDisplayer Create(GameObject parent, MachineSettings settings) {
			return new WildMultiplierSideExperienceDisplayer(parent, settings.MACHINE_TAG);
		}

		protected override string describe(ISideExperienceResultData data) {
			return "x" + ((SideExperienceResultData)data).multiplier;
		}
	}
}
