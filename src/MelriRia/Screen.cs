using System;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// The game's popup base: a component on the root of every screen prefab. Closing destroys the screen, then
	/// calls back and raises onClose. A screen closes once; later calls are ignored.
	/// </summary>
	public class Screen : MonoBehaviour {
		public event Action<Screen> onClose;
		bool closed;

		/// <summary>Loads a screen prefab for the machine tag and opens it under parent (at the top when null).</summary>
		public static T Open<T>(string prefabName, string tag, GameObject parent) {
			var screen = (GameObject)Instantiate(ResourceManager.sharedManager.LoadPrefab(prefabName, tag));
			if (parent != null) {
				screen.transform.parent = parent.transform;
			}
			return screen.GetComponent<T>();
		}

		public void Close() {
			Close(null);
		}

		public void Close(Action onCloseComplete) {
			if (closed) {
				return;
			}
			closed = true;
			Destroy(gameObject);
			if (onCloseComplete != null) {
				onCloseComplete();
			}
			if (onClose != null) {
				onClose(this);
			}
		}
	}
}
