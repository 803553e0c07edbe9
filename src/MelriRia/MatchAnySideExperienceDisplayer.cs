/*
 * Turns match-any result data into a text naming the matched symbol. It is built only through
 * Create, which passes the machine's tag to the base.
 */
using UnityEngine;

namespace MelriRia {
	/// <summary>Shows which symbol matched any on this spin.</summary>
	public class MatchAnySideExperienceDisplayer : SideExperienceDisplayer {
		MatchAnySideExperienceDisplayer(GameObject parent, string tag) : base(SideExperienceDataType.MATCH_ANY, "MatchAnySideExperience", tag, parent) {
		}

		public static MatchAnySideExperienceDisplayer Create(GameObject parent, MachineSettings settings) {
			return new MatchAnySideExperienceDisplayer(parent, settings.MACHINE_TAG);
		}

		/// <summary>
		/// Reads the symbol that MatchAnySideExperience stored in its data; the enum member's name
		/// is the text.
		/// </summary>
		protected override string describe(ISideExperienceResultData data) {
			return ((SideExperienceResultData)data).symbol.ToString();
		}
	}
}
