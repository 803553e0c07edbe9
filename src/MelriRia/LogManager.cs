/*
 * Sends the game's log messages to Unity's Debug log at three levels, through one shared instance
 * that either static property returns.
 */
using UnityEngine;

namespace MelriRia {
	/// <summary>The game's log, written through Debug.</summary>
	public class LogManager {
		static readonly LogManager manager = new LogManager();

		public static LogManager sharedManager {
			get { return manager; }
		}

		public static LogManager instance {
			get { return manager; }
		}

		public void Log(string message) {
			Debug.Log(message);
		}

		public void LogWarnning(string message) {
			Debug.LogWarning(message);
		}

		public void LogError(string message) {
			Debug.LogError(message);
		}
	}
}
