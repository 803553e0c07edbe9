/*
 * Fills its labels through localisation and returns itself from Show. A button press closes the
 * dialog's Screen first and then runs that button's callback.
 */
using System;
using UnityEngine;

namespace MelriRia {
	/// <summary>A message popup with a title and one or two buttons.</summary>
	[RequireComponent(typeof(Screen))]
	public class Dialog : MonoBehaviour {
		public tk2dTextMesh titleLabel;
		public tk2dTextMesh messageLabel;
		public tk2dUIItem button1;
		public tk2dUIItem button2;
		public tk2dTextMesh button1Label;
		public tk2dTextMesh button2Label;

		public Action onButton1Press;
		public Action onButton2Press;

		void Awake() {
			// These handlers read the callback fields at click time, so callbacks set after Show
			// still run.
			button1.OnClick += delegate() { press(onButton1Press); };
			button2.OnClick += delegate() { press(onButton2Press); };
		}

		/// <summary>A null second button text leaves only the first button.</summary>
		public Dialog Show(string title, string message, string button1Text, string button2Text) {
			titleLabel.text = localise(title);
			messageLabel.text = localise(message);
			button1Label.text = localise(button1Text);
			if (button2Text != null) {
				button2Label.text = localise(button2Text);
			} else {
				button2.gameObject.SetActive(false);
			}
			return this;
		}

		static string localise(string key) {
			return LocalizationManager.sharedManager.GetTextValue(key) ?? key;
		}

		void press(Action callback) {
			// Closed before the callback runs.
			GetComponent<Screen>().Close();
			if (callback != null) {
				callback();
			}
		}
	}
}
