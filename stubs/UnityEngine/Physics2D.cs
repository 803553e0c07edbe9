// Stand-in for Unity's 2D physics (Rigidbody2D, circle and box colliders, trigger and collision messages, raycasts):
// only what the game calls, written from its callers. Boxes are axis-aligned; it steps on EngineLoop.onFixedStep.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component {
		public Vector2 velocity { get; set; }
		public float gravityScale { get; set; } = 1f;
		public float mass { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public bool simulated { get; set; } = true;
		internal Vector2 force;

		public Rigidbody2D() { Physics2D.Register(this); }

		public void AddForce(Vector2 f) { AddForce(f, ForceMode2D.Force); }
		public void AddForce(Vector2 f, ForceMode2D mode) {
			if (mode == ForceMode2D.Impulse) velocity += f / mass;
			else force += f;
		}
		/// <summary>The linear part only: the torque from the offset is not simulated.</summary>
		public void AddForceAtPosition(Vector2 f, Vector2 position) { AddForce(f, ForceMode2D.Force); }
		public void AddForceAtPosition(Vector2 f, Vector2 position, ForceMode2D mode) { AddForce(f, mode); }

		internal bool dynamic { get { return !isKinematic; } }
	}

	public abstract class Collider2D : Behaviour {
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }

		protected Collider2D() { Physics2D.Register(this); }

		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
		internal Vector2 center { get { return transform.TransformPoint(offset); } }
		/// <summary>World half extents of the axis-aligned shape.</summary>
		internal abstract Vector2 halfSize { get; }
		public Bounds bounds { get { Vector2 h = halfSize; return new Bounds(center, new Vector3(h.x * 2, h.y * 2, 0)); } }
		internal Vector2 scale { get { var s = transform.lossyScale; return new Vector2(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
	}

	public class CircleCollider2D : Collider2D {
		public float radius { get; set; } = 0.5f;
		internal float worldRadius { get { var s = scale; return radius * Mathf.Max(s.x, s.y); } }
		internal override Vector2 halfSize { get { float r = worldRadius; return new Vector2(r, r); } }
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size { get; set; } = Vector2.one;
		internal override Vector2 halfSize { get { var s = scale; return new Vector2(size.x * s.x / 2, size.y * s.y / 2); } }
	}

	/// <summary>
	/// The Collision2D given here carries only the other collider, while Unity's also carries
	/// contact points and the relative velocity.
	/// </summary>
	public class Collision2D {
		public Collider2D collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit2D {
		public Collider2D collider;
		public Vector2 point;
		public float distance;
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D {
		public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
		static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
		static readonly List<Collider2D> colliders = new List<Collider2D>();
		static HashSet<(int, int)> contacts = new HashSet<(int, int)>();

		static Physics2D() { EngineLoop.onFixedStep += Step; }

		internal static void Register(Rigidbody2D b) { bodies.Add(b); }
		internal static void Register(Collider2D c) { colliders.Add(c); }

		/// <summary>Keeps the bodies and colliders that belong to the scene (not prefab assets); true for those running this step.</summary>
		static List<T> Live<T>(List<T> all, Func<T, bool> running) where T : Component {
			all.RemoveAll(c => c.destroyed || c.gameObject == null || c.transform.root.gameObject.isAsset);
			return all.Where(c => c.gameObject.activeInHierarchy && running(c)).ToList();
		}

		/// <summary>A collider as it stands at the start of a step.</summary>
		sealed class Shape {
			public Collider2D collider;
			public Rigidbody2D body;
			public Vector2 center, half;
			public float radius = -1;
			public bool circle { get { return radius >= 0; } }
			public Shape(Collider2D c) {
				collider = c; center = c.center; half = c.halfSize;
				body = c.attachedRigidbody;
				if (body != null && !body.simulated) body = null;
				if (c is CircleCollider2D circle) radius = circle.worldRadius;
			}
		}

		static void Step(float dt) {
			if (bodies.Count == 0 && colliders.Count == 0) return;
			foreach (var b in Live(bodies, x => x.simulated)) {
				if (b.dynamic) b.velocity += (gravity * b.gravityScale + b.force / b.mass) * dt;
				b.force = Vector2.zero;
				Vector2 move = b.velocity * dt;
				b.transform.position += new Vector3(move.x, move.y, 0);
			}
			// Sweep along x: shapes sorted by their left edge, each checked against those starting before its right edge.
			var live = Live(colliders, x => x.enabled).Select(c => new Shape(c)).OrderBy(x => x.center.x - x.half.x).ToList();
			float widest = live.Count > 0 ? live.Max(x => Mathf.Max(x.half.x, x.half.y)) : 0;
			var now = new HashSet<(int, int)>();
			for (int i = 0; i < live.Count; i++) {
				Shape a = live[i];
				float extentA = Mathf.Max(a.half.x, a.half.y), right = a.center.x + a.half.x + 0.02f * (extentA + widest);
				for (int j = i + 1; j < live.Count; j++) {
					Shape c = live[j];
					if (c.center.x - c.half.x > right) break;
					bool trigger = a.collider.isTrigger || c.collider.isTrigger;
					if (ReferenceEquals(a.body, c.body)) continue;
					if (!trigger && !(a.body != null && a.body.dynamic) && !(c.body != null && c.body.dynamic)) continue;
					// A contact lasts while the shapes stay within a small slack, so a resting body is not re-entered.
					float slack = 0.02f * (extentA + Mathf.Max(c.half.x, c.half.y));
					Vector2 gap = c.center - a.center;
					if (Mathf.Abs(gap.x) > a.half.x + c.half.x + slack || Mathf.Abs(gap.y) > a.half.y + c.half.y + slack) continue;
					int ida = a.collider.GetInstanceID(), idc = c.collider.GetInstanceID();
					var key = ida < idc ? (ida, idc) : (idc, ida);
					bool touching = contacts.Contains(key);
					Vector2 normal; float depth;
					Overlap(a, c, out normal, out depth);
					if (depth <= (touching ? -slack : 0)) continue;
					now.Add(key);
					if (!trigger && depth > 0) Separate(a.body, c.body, normal, depth);
					if (touching) continue;
					// Only the Enter messages are sent. A pair that stays in contact sends nothing
					// more, and a pair that parts sends nothing. Unity also sends OnTriggerStay2D,
					// OnTriggerExit2D, OnCollisionStay2D and OnCollisionExit2D.
					if (trigger) {
						Send(a.collider, "OnTriggerEnter2D", c.collider);
						Send(c.collider, "OnTriggerEnter2D", a.collider);
					} else {
						Send(a.collider, "OnCollisionEnter2D", new Collision2D { collider = c.collider });
						Send(c.collider, "OnCollisionEnter2D", new Collision2D { collider = a.collider });
					}
				}
			}
			contacts = now;
		}

		static void Send(Collider2D target, string message, object arg) {
			if (target && target.gameObject.activeInHierarchy) target.gameObject.SendMessage(message, arg);
		}

		/// <summary>Pushes the dynamic bodies out along the normal (from a to c) and reflects their approach.</summary>
		static void Separate(Rigidbody2D ra, Rigidbody2D rc, Vector2 normal, float depth) {
			bool da = ra != null && ra.dynamic, dc = rc != null && rc.dynamic;
			float share = da && dc ? 0.5f : 1f;
			if (da) ra.transform.position -= (Vector3)(normal * depth * share);
			if (dc) rc.transform.position += (Vector3)(normal * depth * share);
			Vector2 va = ra != null ? ra.velocity : Vector2.zero, vc = rc != null ? rc.velocity : Vector2.zero;
			float approach = Vector2.Dot(va - vc, normal);
			if (approach <= 0) return;
			// The approach speed along the normal is reversed in full, an elastic bounce with no
			// friction along the surface. Unity's default material has no bounciness and some
			// friction, so there a body landing on another stops instead of bouncing back.
			if (da && dc) {
				float total = ra.mass + rc.mass;
				ra.velocity -= normal * (2 * rc.mass / total * approach);
				rc.velocity += normal * (2 * ra.mass / total * approach);
			} else if (da) ra.velocity -= normal * (2 * approach);
			else rc.velocity += normal * (2 * approach);
		}

		/// <summary>Penetration depth of two shapes (negative: their gap), with the normal pointing from a to c.</summary>
		static void Overlap(Shape a, Shape c, out Vector2 normal, out float depth) {
			normal = Vector2.up;
			if (a.circle && c.circle) {
				Vector2 d = c.center - a.center;
				float dist = d.magnitude;
				if (dist > 1e-5f) normal = d / dist;
				depth = a.radius + c.radius - dist;
				return;
			}
			if (a.circle || c.circle) {
				Shape circle = a.circle ? a : c, box = a.circle ? c : a;
				Vector2 p = circle.center, b = box.center, h = box.half;
				var closest = new Vector2(Mathf.Clamp(p.x, b.x - h.x, b.x + h.x), Mathf.Clamp(p.y, b.y - h.y, b.y + h.y));
				Vector2 d = p - closest, n;
				float dist = d.magnitude;
				if (dist > 1e-5f) {
					n = d / dist; depth = circle.radius - dist;
				} else {
					// Centre inside the box: out through the nearest side.
					float dx = h.x - Mathf.Abs(p.x - b.x), dy = h.y - Mathf.Abs(p.y - b.y);
					n = dx < dy ? new Vector2(Mathf.Sign(p.x - b.x), 0) : new Vector2(0, Mathf.Sign(p.y - b.y));
					depth = Mathf.Min(dx, dy) + circle.radius;
				}
				normal = a.circle ? -n : n;
				return;
			}
			Vector2 gap = c.center - a.center;
			float ox = a.half.x + c.half.x - Mathf.Abs(gap.x), oy = a.half.y + c.half.y - Mathf.Abs(gap.y);
			if (ox < oy) { normal = new Vector2(Mathf.Sign(gap.x), 0); depth = ox; }
			else { normal = new Vector2(0, Mathf.Sign(gap.y)); depth = oy; }
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, Mathf.Infinity); }
		/// <summary>The nearest enabled collider along the ray (triggers included, as Unity's default).</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) {
			var best = new RaycastHit2D();
			Vector2 dir = direction.normalized;
			foreach (var c in Live(colliders, x => x.enabled)) {
				float t;
				if (!RayHits(c, origin, dir, out t) || t > distance) continue;
				if (best.collider == null || t < best.distance) best = new RaycastHit2D { collider = c, point = origin + dir * t, distance = t };
			}
			return best;
		}

		static bool RayHits(Collider2D c, Vector2 o, Vector2 d, out float t) {
			t = 0;
			Vector2 p = c.center;
			if (c is CircleCollider2D circle) {
				float r = circle.worldRadius;
				Vector2 m = o - p;
				float b = Vector2.Dot(m, d), k = m.sqrMagnitude - r * r;
				if (k <= 0) return true;
				if (b > 0) return false;
				float disc = b * b - k;
				if (disc < 0) return false;
				t = -b - Mathf.Sqrt(disc);
				return true;
			}
			Vector2 h = c.halfSize;
			float tmin = 0, tmax = float.PositiveInfinity;
			if (!Slab(o.x, d.x, p.x - h.x, p.x + h.x, ref tmin, ref tmax) || !Slab(o.y, d.y, p.y - h.y, p.y + h.y, ref tmin, ref tmax)) return false;
			t = tmin;
			return true;
		}

		static bool Slab(float o, float d, float lo, float hi, ref float tmin, ref float tmax) {
			if (Mathf.Abs(d) < 1e-8f) return o >= lo && o <= hi;
			float t1 = (lo - o) / d, t2 = (hi - o) / d;
			if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
			tmin = Mathf.Max(tmin, t1); tmax = Mathf.Min(tmax, t2);
			return tmin <= tmax;
		}
	}
}
