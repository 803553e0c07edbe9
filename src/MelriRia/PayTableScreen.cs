using UnityEngine;

namespace MelriRia {
	/// <summary>The pay table popup (its pages are art), open until its close button is pressed.</summary>
	[RequireComponent(typeof(Screen))]
	public class PayTableScreen : MonoBehaviour {
		public tk2dUIItem closeButton;

		void Awake() {
			closeButton.OnClick += delegate() { GetComponent<Screen>().Close(); };
		}
	}
}
