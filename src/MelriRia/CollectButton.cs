using System;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// The free-coins button: it shows the time left until the next gift, or its caption once the gift can be collected.
	/// </summary>
	public class CollectButton : MonoBehaviour {
		public tk2dUIItem button;
		public tk2dTextMesh timeLabel;
		public GameObject collectCaption;

		public event Action OnCollectPress;

		void Awake() {
			button.OnClick += onClick;
		}

		void OnDestroy() {
			button.OnClick -= onClick;
		}

		private void onClick() {
			if (OnCollectPress != null)
				OnCollectPress();
		}

		public void setEnabled(bool enabled) {
			if (enabled)
				Tools.enableButton(button);
			else
				Tools.disableButton(button);
		}

		public void Display(bool canCollect, string timeText) {
			timeLabel.text = timeText;
			collectCaption.SetActive(canCollect);
		}
	}
}
