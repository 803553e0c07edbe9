using UnityEngine;

namespace MelriRia {
	/// <summary>The sound a prefab carries with it (a symbol's sprite animation).</summary>
	public class SoundHolder : MonoBehaviour {
		public AudioClip sound;
	}
}
