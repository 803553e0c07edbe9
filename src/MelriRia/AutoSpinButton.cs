using System;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// The separate auto-spin button of the vertical layout: it stays pressed down and sparkles while auto-spin runs.
	/// </summary>
	public class AutoSpinButton : MonoBehaviour {
		public tk2dUIItem UIButton;
		public tk2dSprite buttonSprite;
		public string upSprite;
		public string downSprite;
		public ParticleSystem particles;

		public Action onPress;

		void Awake() {
			UIButton.OnClick += pressed;
		}

		void OnDestroy() {
			UIButton.OnClick -= pressed;
		}

		private void pressed() {
			if (onPress != null)
				onPress();
		}

		public void setButtonPressedState(bool pressed) {
			buttonSprite.SetSprite(pressed ? downSprite : upSprite);
		}

		public void SetParticleState(bool on) {
			if (on)
				particles.Play();
			else
				particles.Stop();
		}
	}
}
