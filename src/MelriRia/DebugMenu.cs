using UnityEngine;

namespace MelriRia {
	/// <summary>The debug menu's bonus controls: a skip button shown while a bonus screen is up.</summary>
	public class DebugMenu : MonoBehaviour {
		public GameObject skipBonusButton;
		public Screen bonusScreen;

		public void SkipBonusButtonState(bool state) {
			if (skipBonusButton != null) {
				skipBonusButton.SetActive(state);
			}
		}
	}
}
