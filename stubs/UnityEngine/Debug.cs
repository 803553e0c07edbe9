// Stand-in for Unity's Debug log: messages go to standard error when GAME_LOG is set, and are kept in memory.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public static class Debug {
		static readonly bool echo = Environment.GetEnvironmentVariable("GAME_LOG") != null;
		/// <summary>The errors logged since the last reset of the list.</summary>
		public static readonly List<string> errors = new List<string>();

		static void Write(string level, object message) {
			if (echo) Console.Error.WriteLine(level + ": " + message);
		}
		public static void Log(object message) { Write("log", message); }
		public static void Log(object message, Object context) { Write("log", message); }
		public static void LogWarning(object message) { Write("warning", message); }
		public static void LogWarning(object message, Object context) { Write("warning", message); }
		public static void LogError(object message) { errors.Add("" + message); Write("error", message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { errors.Add(e.ToString()); Write("exception", e); }
	}
}
