using System.Collections.Generic;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// Game analytics. No analytics service is reached: each event is recorded, with its parameters, in events and
	/// logged. Shared parameters go with every event reported with the standard parameters.
	/// </summary>
	public class AnalyticsManager {
		static AnalyticsManager manager;

		public readonly List<KeyValuePair<string, Dictionary<string, string>>> events = new List<KeyValuePair<string, Dictionary<string, string>>>();
		readonly Dictionary<string, string> sharedParameters = new Dictionary<string, string>();

		public static AnalyticsManager sharedManager() {
			if (manager == null) {
				manager = new AnalyticsManager();
			}
			return manager;
		}

		public static AnalyticsManager instance {
			get { return sharedManager(); }
		}

		public void setSharedParameter(string name, string value) {
			sharedParameters[name] = value;
		}

		public void reportEvent(string name, Dictionary<string, string> parameters) {
			Dictionary<string, string> recorded = new Dictionary<string, string>(parameters ?? new Dictionary<string, string>());
			events.Add(new KeyValuePair<string, Dictionary<string, string>>(name, recorded));
			Debug.Log("Analytics event " + name + ": " + string.Join(", ", recorded));
		}

		public void reportEventWithStandardParameters(string name) {
			reportEventWithStandardParameters(name, null);
		}

		public void reportEventWithStandardParameters(string name, Dictionary<string, string> parameters) {
			Dictionary<string, string> all = new Dictionary<string, string>(sharedParameters);
			if (parameters != null) {
				foreach (KeyValuePair<string, string> parameter in parameters) {
					all[parameter.Key] = parameter.Value;
				}
			}
			reportEvent(name, all);
		}
	}
}
