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
		public static void LogFormat(string format, params object[] args) { Write("log", string.Format(format, args)); }
		public static void LogWarning(object message) { Write("warning", message); }
		public static void LogWarning(object message, Object context) { Write("warning", message); }
		public static void LogError(object message) { errors.Add("" + message); Write("error", message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception e) { errors.Add(e.ToString()); Write("exception", e); }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
	}
}
