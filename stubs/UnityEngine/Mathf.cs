// Stand-in for Unity's Mathf and Random: only what the game and the other stand-ins call, written from their callers.
using System;

namespace UnityEngine {
	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;

		public static float Abs(float f) => Math.Abs(f);
		public static float Min(float a, float b) => a < b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;
		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
		public static float Clamp01(float v) => Clamp(v, 0, 1);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Cos(float f) => (float)Math.Cos(f);
		public static float Sqrt(float f) => (float)Math.Sqrt(f);
		public static float Pow(float f, float p) => (float)Math.Pow(f, p);
		public static float Sign(float f) => f >= 0 ? 1 : -1;
		public static float Floor(float f) => (float)Math.Floor(f);
		public static int RoundToInt(float f) => (int)Math.Round(f);
		public static float Repeat(float t, float length) => Clamp(t - Floor(t / length) * length, 0, length);
		public static float PingPong(float t, float length) => length - Abs(Repeat(t, length * 2) - length);
	}

	public static class Random {
		static System.Random rng;

		// Seeded from GAME_SEED when that is set, else from the clock.
		static System.Random R {
			get {
				if (rng == null) rng = int.TryParse(Environment.GetEnvironmentVariable("GAME_SEED"), out int seed) ? new System.Random(seed) : new System.Random();
				return rng;
			}
		}

		public static void InitState(int seed) { rng = new System.Random(seed); }

		// 0 to 1, both ends included.
		public static float value => R.Next(0x1000001) / (float)0x1000000;

		// The upper bound is excluded; an empty range gives min.
		public static int Range(int min, int max) => max > min ? R.Next(min, max) : min;
		public static float Range(float min, float max) => min + (max - min) * value;
	}
}
