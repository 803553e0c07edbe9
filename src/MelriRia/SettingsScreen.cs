using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// The settings popup: the device id (for support), sound and notifications switches kept in the player's
	/// preferences, a button that restores the store's purchases, and a close button.
	/// </summary>
	[RequireComponent(typeof(Screen))]
	public class SettingsScreen : MonoBehaviour, ISettingsScreen {
		public const string PREFAB_NAME = "Settings";

		public tk2dTextMesh deviceIdLabel;
		public tk2dUIToggleButton soundToggle;
		public tk2dUIToggleButton notificationsToggle;
		public tk2dUIItem restoreButton;
		public tk2dUIItem closeButton;

		IPlayer player;

		public static ISettingsScreen Create(string tag, string deviceId, GameObject parent, IPlayer player) {
			GameObject screenObject = (GameObject)Instantiate(ResourceManager.sharedManager.LoadPrefab(PREFAB_NAME, tag));
			screenObject.transform.SetParent(parent.transform, false);
			SettingsScreen screen = screenObject.GetComponent<SettingsScreen>();
			screen.player = player;
			screen.deviceIdLabel.text = deviceId;
			screen.soundToggle.IsOn = !SettingsData.isMuted;
			screen.notificationsToggle.IsOn = ((Player)player).getNotificationState();
			return screen;
		}

		void Awake() {
			soundToggle.OnToggle += delegate(tk2dUIToggleButton toggle) {
				SettingsData.isMuted = !toggle.IsOn;
			};
			notificationsToggle.OnToggle += delegate(tk2dUIToggleButton toggle) {
				((Player)player).setNotificationState(toggle.IsOn);
			};
			restoreButton.OnClick += delegate() { Unibiller.restoreTransactions(); };
			closeButton.OnClick += delegate() { GetComponent<Screen>().Close(); };
		}
	}
}
