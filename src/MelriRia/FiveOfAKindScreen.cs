using System.Collections;
using UnityEngine;

namespace MelriRia {
	/// <summary>The five-of-a-kind celebration: it shows for displaySeconds and closes itself.</summary>
	[RequireComponent(typeof(Screen))]
	public class FiveOfAKindScreen : MonoBehaviour {
		public float displaySeconds = 2f;

		IEnumerator Start() {
			yield return new WaitForSeconds(displaySeconds);
			GetComponent<Screen>().Close();
		}
	}
}
