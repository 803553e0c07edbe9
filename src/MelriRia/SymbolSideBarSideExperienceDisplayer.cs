using UnityEngine;

namespace MelriRia {
	/// <summary>Shows how full the symbol side bar is, and its reward when it fills up. The bar is kept per machine.</summary>
	public class SymbolSideBarSideExperienceDisplayer : SideExperienceDisplayer {
		/// <summary>Preference key: the player has seen the side bar's instructions.</summary>
		public static readonly string DID_SEE_SIDE_BAR_INSTRUCTIONS = "DID_SEE_SIDE_BAR_INSTRUCTIONS";

		SymbolSideBarSideExperienceDisplayer(GameObject parent, string tag) : base(SideExperienceDataType.SYMBOL_SIDE_BAR, "SymbolSideBarSideExperience", tag, parent) {
			keepsState = true;
		}

		public static SymbolSideBarSideExperienceDisplayer Create(GameObject parent, string tag, Vector3 winTextPosition) {
			return new SymbolSideBarSideExperienceDisplayer(parent, tag);
		}

		protected override string describe(ISideExperienceResultData data) {
			var bar = (SideExperienceResultData)data;
			return bar.progress + "/" + bar.target;
		}
	}
}
