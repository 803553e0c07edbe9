using UnityEngine;

namespace MelriRia {
	/// <summary>The running app's environment: the stage being played.</summary>
	public class AppEnvironment : MonoBehaviour {
		public static AppEnvironment instance;

		private string stageName;

		void Awake() {
			instance = this;
		}

		public string getStageName() {
			return stageName;
		}
	}
}
