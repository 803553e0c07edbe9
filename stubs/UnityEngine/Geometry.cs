// Stand-in for Unity's Rect and Bounds: only what the game and the other stand-ins call, written from their callers.
using System;
using System.Globalization;

namespace UnityEngine {
	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public Vector2 center => new Vector2(x + width / 2, y + height / 2);

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
	}

	public struct Bounds {
		public Vector3 center, extents;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

		public Vector3 size { get => extents * 2; set => extents = value * 0.5f; }
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;

		public void Encapsulate(Vector3 p) {
			Vector3 lo = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
			Vector3 hi = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			extents = (hi - lo) * 0.5f;
			center = lo + extents;
		}

		public override string ToString() => $"Center: {center}, Extents: {extents}";
	}
}
