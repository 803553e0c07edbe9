/*
 * Configures the base displayer for expanded-wild data under the machine's tag and adds no
 * behaviour of its own.
 */
using UnityEngine;

namespace MelriRia {
	/// <summary>Shows how many cells the expanding wilds covered.</summary>
	public class WildExpandedSideExperienceDisplayer : SideExperienceDisplayer {
		WildExpandedSideExperienceDisplayer(GameObject parent, string tag) : base(SideExperienceDataType.EXPANDED_WILD, "WildExpandedSideExperience", tag, parent) {
		}

		/// <summary>
		/// Create is the only way in, since the constructor is private.
		/// </summary>
		public static WildExpandedSideExperienceDisplayer Create(GameObject parent, MachineSettings settings) {
			return new WildExpandedSideExperienceDisplayer(parent, settings.MACHINE_TAG);
		}
	}
}
