using System;
using UnityEngine;

namespace MelriRia {
	/// <summary>Tells the player a machine could not be downloaded; it closes on its button.</summary>
	[RequireComponent(typeof(Screen))]
	public class LobbyDownloadFailedPopup : MonoBehaviour {
		public tk2dUIItem closeButton;

		/// <summary>onClosed runs when the player closes the popup.</summary>
		public void Show(Action onClosed) {
			closeButton.OnClick += delegate() {
				GetComponent<Screen>().Close(onClosed);
			};
		}
	}
}
