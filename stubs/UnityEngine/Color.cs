// Stand-in for Unity's Color and Color32: only what the game and the other stand-ins call, written from their callers.
using System;
using System.Globalization;

namespace UnityEngine {
	public struct Color : IEquatable<Color> {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }

		public static Color white => new Color(1, 1, 1);
		public static Color red => new Color(1, 0, 0);
		public static Color blue => new Color(0, 0, 1);
		public static Color gray => new Color(0.5f, 0.5f, 0.5f);
		public static Color grey => gray;

		public static Color Lerp(Color a, Color b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }

		public static Color operator +(Color a, Color b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);
		public static Color operator -(Color a, Color b) => new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a);
		public static Color operator *(Color a, Color b) => new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a);
		public static Color operator *(Color a, float d) => new Color(a.r * d, a.g * d, a.b * d, a.a * d);
		public static Color operator *(float d, Color a) => a * d;
		// Approximate, as Unity compares colours; Equals stays exact.
		public static bool operator ==(Color a, Color b) { Color d = a - b; return d.r * d.r + d.g * d.g + d.b * d.b + d.a * d.a < 1e-10f; }
		public static bool operator !=(Color a, Color b) => !(a == b);

		public static implicit operator Color32(Color c) => new Color32(B(c.r), B(c.g), B(c.b), B(c.a));
		public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		static byte B(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255);

		public bool Equals(Color o) => r.Equals(o.r) && g.Equals(o.g) && b.Equals(o.b) && a.Equals(o.a);
		public override bool Equals(object o) => o is Color c && Equals(c);
		public override int GetHashCode() => HashCode.Combine(r, g, b, a);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}

	public struct Color32 {
		public byte r, g, b, a;

		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
	}
}
