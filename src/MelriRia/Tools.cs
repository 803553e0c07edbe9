using UnityEngine;

namespace MelriRia {
	public static class Tools {
		/// <summary>The platform name sent with reports and server requests.</summary>
		public static string getPlatformName() {
			switch (Application.platform) {
				case RuntimePlatform.Android: return "android";
				case RuntimePlatform.IPhonePlayer: return "ios";
				default: return Application.platform.ToString().ToLowerInvariant();
			}
		}
	}
}
