using System;
using UnityEngine;

namespace MelriRia {
	/// <summary>Anchors a menu to a camera; the menu prefab gets its camera once it is instantiated.</summary>
	public class AnchoredCameraSetter : MonoBehaviour {
		public Camera anchorCamera;

		[Obsolete("Set the camera on the prefab")]
		public void SetCamera(Camera camera) {
			anchorCamera = camera;
		}
	}
}
