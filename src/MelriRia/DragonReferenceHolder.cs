/*
 * Holds the four side fire objects so other code can reach them.
 */
using UnityEngine;

namespace MelriRia {
	public class DragonReferenceHolder : MonoBehaviour {

		public GameObject bottomFire;
		public GameObject topFire;
		public GameObject leftFire;
		public GameObject rightFire;
	}
}
