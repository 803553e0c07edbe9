using System;
using UnityEngine;

namespace MelriRia {
	/// <summary>Holds the game's configuration on the GameConfig prefab; data reads it from there.</summary>
	public class GameConfig : MonoBehaviour {
		public GameConfigData config;

		/// <summary>Null when the prefab is missing.</summary>
		public static GameConfigData data {
			get {
				GameObject prefab = Resources.Load<GameObject>("GameConfig");
				if (prefab == null) {
					return null;
				}
				GameConfigData config = prefab.GetComponent<GameConfig>().config;
				string serverUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
				if (!string.IsNullOrEmpty(serverUrl)) {
					config.SERVER_URL = serverUrl;
				}
				return config;
			}
		}

		/// <summary>There is no advertising id on this device.</summary>
		public static string getAdvertisingIdentifier() {
			return string.Empty;
		}

		public static string getVendorIdentifier() {
			return SystemInfo.deviceUniqueIdentifier;
		}
	}
}
