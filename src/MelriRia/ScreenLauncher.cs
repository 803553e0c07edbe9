using System;

namespace MelriRia {
	/// <summary>
	/// A screen waiting in the machine's pause queue: Launch loads and opens it once, lets the owner fill it in
	/// (onLaunched), and reports onFinished when the screen closes.
	/// </summary>
	public class ScreenLauncher {
		string prefabName;
		string resourceTag;
		Action<Screen> onLaunched;

		public bool wasLaunched { get; private set; }

		public ScreenLauncher(string prefabName, string resourceTag, Action<Screen> onLaunched) {
			this.prefabName = prefabName;
			this.resourceTag = resourceTag;
			this.onLaunched = onLaunched;
		}

		public void Launch(Action onFinished) {
			wasLaunched = true;
			var screen = Screen.Open<Screen>(prefabName, resourceTag, null);
			screen.onClose += (Screen s) => {
				if (onFinished != null) {
					onFinished();
				}
			};
			if (onLaunched != null) {
				onLaunched(screen);
			}
		}
	}
}
