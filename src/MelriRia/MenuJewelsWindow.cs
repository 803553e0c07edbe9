/*
 * Fills the rate-the-game window's labels from UniRate's texts and makes each of its three buttons
 * close the window through its required Screen component.
 */
using UnityEngine;

namespace MelriRia {
	/// <summary>The rate-the-game window, with the texts set on UniRate. Each of its buttons closes it.</summary>
	[RequireComponent(typeof(Screen))]
	public class MenuJewelsWindow : MonoBehaviour {
		public const string RATE_PREFAB_NAME = "RateWindow";

		public tk2dTextMesh titleLabel;
		public tk2dTextMesh messageLabel;
		public tk2dTextMesh rateLabel;
		public tk2dTextMesh remindLabel;
		public tk2dTextMesh cancelLabel;
		public tk2dUIItem rateButton;
		public tk2dUIItem remindButton;
		public tk2dUIItem cancelButton;

		/// <summary>
		/// The texts are read once, when the window wakes. The buttons only close the window; none
		/// of them tells UniRate which choice was made.
		/// </summary>
		void Awake() {
			titleLabel.text = UniRate.Instance.messageTitle;
			messageLabel.text = UniRate.Instance.message;
			rateLabel.text = UniRate.Instance.rateButtonLabel;
			remindLabel.text = UniRate.Instance.remindButtonLabel;
			cancelLabel.text = UniRate.Instance.cancelButtonLabel;
			rateButton.OnClick += close;
			remindButton.OnClick += close;
			cancelButton.OnClick += close;
		}

		void close() {
			GetComponent<Screen>().Close();
		}
	}
}
