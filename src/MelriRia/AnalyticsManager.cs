/*
 * Logs analytics events to the Unity console through one shared instance, reached by sharedManager
 * or instance. setSharedParameter stores values that reportEventWithStandardParameters copies into
 * each event's parameters before adding the caller's own, so a caller's value wins over a shared
 * one of the same name. reportEvent logs only the parameters it is given.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// Game analytics. No analytics service is reached: each event is logged with its parameters. Shared parameters go
	/// with every event reported with the standard parameters.
	/// </summary>
	public class AnalyticsManager {
		public const string SPIN_PRESSED = "spin_pressed";
		public const string BET_UP_PRESSED = "bet_up_pressed";
		public const string BET_DOWN_PRESSED = "bet_down_pressed";
		public const string PAY_TABLE_OPENED = "pay_table_opened";
		public const string SETTINGS_OPENED = "settings_opened";
		public const string SHOW_PROMOTION = "show_promotion";
		public const string SALE_PROMO_SHOWN = "sale_promo_shown";
		public const string SALE_PROMO_PRESSED = "sale_promo_pressed";
		public const string RATE_IT_SCREEN_OPEN = "rate_it_screen_open";
		public const string NO_PLAY_MONEY_EVENT = "no_play_money";
		public const string CATEGORY_SCATTER = "machine_win_scatter";
		public const string CATEGORY_MACHINE_WIN_JACKPOT = "machine_win_jackpot";
		public const string CATEGORY_MACHINE_WIN_BIGWIN = "machine_win_bigwin";
		public const string CATEGORY_MACHINE_WIN_LEVELUP = "machine_win_levelup";
		public const string CATEGORY_MACHINE_WIN_FLYING_SACK = "machine_win_flying_sack";
		public const string CATEGORY_MACHINE_WIN_BONUS = "machine_win_bonus";
		public const string CATEGORY_MACHINE_UI_FORCED_STOP_SPIN = "machine_ui_forced_stop_spin";

		/// <summary>
		/// Created on the first sharedManager call and then reused for every later call.
		/// </summary>
		static AnalyticsManager manager;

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
			// Setting a name again replaces its earlier value.
			sharedParameters[name] = value;
		}

		public void reportEvent(string name) {
			reportEvent(name, null);
		}

		public void reportEvent(string name, Dictionary<string, string> parameters) {
			// A null set logs as an empty list, and string.Join prints each pair as [key, value].
			Debug.Log("Analytics event " + name + ": " + string.Join(", ", parameters ?? new Dictionary<string, string>()));
		}

		public void reportEventWithStandardParameters(string name) {
			reportEventWithStandardParameters(name, null);
		}

		public void reportEventWithStandardParameters(string name, Dictionary<string, string> parameters) {
			// A copy, so merging the caller's parameters leaves the shared set unchanged.
			Dictionary<string, string> all = new Dictionary<string, string>(sharedParameters);
			if (parameters != null) {
				foreach (KeyValuePair<string, string> parameter in parameters) {
					// For example, shared {a: 1} with caller {a: 2, b: 3} logs a as 2 and b as 3.
					all[parameter.Key] = parameter.Value;
				}
			}
			reportEvent(name, all);
		}
	}
}
