// Stand-in for Unity's Quaternion: only what the game and the other stand-ins call, written from their callers.
using System;
using System.Globalization;

namespace UnityEngine {
	public struct Quaternion : IEquatable<Quaternion> {
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			axis = axis.normalized;
			if (axis.sqrMagnitude == 0) return identity;
			double h = angle * Math.PI / 360;
			float s = (float)Math.Sin(h);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
		}

		// Degrees, applied about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

		public Vector3 eulerAngles {
			get {
				float m12 = 2 * (y * z - w * x);
				double ex, ey, ez;
				if (Math.Abs(m12) < 0.999999f) {
					ex = Math.Asin(-m12);
					ey = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
					ez = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				} else {
					// Looking straight up or down: the z turn folds into y.
					ex = m12 < 0 ? Math.PI / 2 : -Math.PI / 2;
					ey = Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
					ez = 0;
				}
				return new Vector3(Deg(ex), Deg(ey), Deg(ez));
			}
			set { this = Euler(value); }
		}

		static float Deg(double r) {
			float d = (float)(r * 180 / Math.PI) % 360;
			return d < 0 ? d + 360 : d;
		}

		public static Quaternion Inverse(Quaternion q) {
			float n = Dot(q, q);
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
			Vector3 f = forward.normalized;
			// A zero forward gives identity silently. Unity also returns identity but logs that
			// the look rotation viewing vector is zero.
			if (f.sqrMagnitude == 0) return identity;
			Vector3 r = Vector3.Cross(upwards, f).normalized;
			if (r.sqrMagnitude == 0) {
				Vector3 a = Math.Abs(f.x) < 0.9f ? Vector3.right : Vector3.forward;
				r = (a - f * Vector3.Dot(a, f)).normalized;
			}
			Vector3 u = Vector3.Cross(f, r);
			// Rotation matrix with columns r, u, f, turned into a quaternion.
			float t = r.x + u.y + f.z, s;
			if (t > 0) {
				s = (float)Math.Sqrt(t + 1) * 2;
				return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
			}
			if (r.x > u.y && r.x > f.z) {
				s = (float)Math.Sqrt(1 + r.x - u.y - f.z) * 2;
				return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			}
			if (u.y > f.z) {
				s = (float)Math.Sqrt(1 + u.y - r.x - f.z) * 2;
				return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
			}
			s = (float)Math.Sqrt(1 + f.z - r.x - u.y) * 2;
			return new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, s / 4, (r.y - u.x) / s);
		}

		public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2 * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}


		public bool Equals(Quaternion o) => x.Equals(o.x) && y.Equals(o.y) && z.Equals(o.z) && w.Equals(o.w);
		public override bool Equals(object o) => o is Quaternion q && Equals(q);
		public override int GetHashCode() => HashCode.Combine(x, y, z, w);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w);
	}
}
