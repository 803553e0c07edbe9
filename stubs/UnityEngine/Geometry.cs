// Stand-in for Unity's Rect and Bounds: only what the game and the other stand-ins call, written from their callers.
using System.Globalization;

namespace UnityEngine {
	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		// Setting a min edge keeps the opposite edge where it was.
		public float xMin { get => x; set { width += x - value; x = value; } }
		public float yMin { get => y; set { height += y - value; y = value; } }
		public float xMax { get => x + width; set => width = value - x; }
		public float yMax { get => y + height; set => height = value - y; }
		public Vector2 position => new Vector2(x, y);
		public Vector2 size => new Vector2(width, height);
		public Vector2 center => new Vector2(x + width / 2, y + height / 2);

		public bool Contains(Vector2 p) => p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax;

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
	}

	public struct Bounds {
		public Vector3 center, extents;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

		public Vector3 size { get => extents * 2; set => extents = value * 0.5f; }
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;

		public bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
		public void Encapsulate(Vector3 p) { SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p)); }
		public void Encapsulate(Bounds b) { SetMinMax(Vector3.Min(min, b.min), Vector3.Max(max, b.max)); }
		public void SetMinMax(Vector3 min, Vector3 max) { extents = (max - min) * 0.5f; center = min + extents; }

		public override string ToString() => $"Center: {center}, Extents: {extents}";
	}
}
