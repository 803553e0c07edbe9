// Stand-in for Unity's Debug log: messages are kept in memory, and go to standard error when GAME_LOG is set.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public static class Debug {
		static readonly bool echo = Environment.GetEnvironmentVariable("GAME_LOG") != null;
		/// <summary>Every message logged since the engine's last reset, as "level: message", as Unity's console keeps them.</summary>
		public static readonly List<string> log = new List<string>();

		static void Write(string level, object message) {
			log.Add(level + ": " + message);
			if (echo) Console.Error.WriteLine(level + ": " + message);
		}
		public static void Log(object message) { Write("log", message); }
		public static void Log(object message, Object context) { Write("log", message); }
		public static void LogWarning(object message) { Write("warning", message); }
		public static void LogWarning(object message, Object context) { Write("warning", message); }
		public static void LogError(object message) { Write("error", message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Write("exception", e); }
	}
}
