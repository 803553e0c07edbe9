// Stand-in for Unity's Transform and RectTransform: the hierarchy and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Transform : Component, IEnumerable {
		internal readonly List<Transform> children = new List<Transform>();
		internal Transform parent_;
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parent_; }
			set { SetParent(value, true); }
		}
		public Transform root { get { var t = this; while (t.parent_ != null) t = t.parent_; return t; } }
		public int childCount { get { return children.Count; } }
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		public void SetParent(Transform newParent) { SetParent(newParent, true); }
		public void SetParent(Transform newParent, bool worldPositionStays) {
			if (newParent == parent_) return;
			Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			if (parent_ != null) parent_.children.Remove(this);
			else EngineLoop.RemoveRoot(gameObject);
			parent_ = newParent;
			if (newParent != null) newParent.children.Add(this);
			else if (!gameObject.isAsset) EngineLoop.AddRoot(gameObject);
			if (worldPositionStays) {
				position = pos; rotation = rot;
				Vector3 ps = newParent != null ? newParent.lossyScale : Vector3.one;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			bool nowActive = gameObject.activeInHierarchy;
			if (wasActive != nowActive && !gameObject.isAsset) EngineLoop.ActiveChanged(gameObject, nowActive);
		}
		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		public Vector3 position {
			get { return parent_ == null ? localPosition : parent_.TransformPoint(localPosition); }
			set { localPosition = parent_ == null ? value : parent_.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parent_ == null ? localRotation : parent_.rotation * localRotation; }
			set { localRotation = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale {
			get { return parent_ == null ? localScale : Vector3.Scale(parent_.lossyScale, localScale); }
		}
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
		}

		/// <summary>
		/// Adds localRotation * v to localPosition, so the step is measured in the parent's units,
		/// while Unity's Translate moves v in world units along the object's own axes; the two
		/// agree only while no parent is scaled.
		/// </summary>
		public void Translate(Vector3 v) { localPosition += localRotation * v; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 euler) { localRotation = localRotation * Quaternion.Euler(euler); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) {
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0) rotation = Quaternion.LookRotation(dir);
		}

		/// <summary>Finds a descendant by a name or a "child/grandchild" path, inactive ones included.</summary>
		public Transform Find(string path) {
			Transform t = this;
			foreach (var part in path.Split('/')) {
				Transform next = null;
				foreach (var c in t.children) if (!c.destroyed && c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }
	}

	public sealed class RectTransform : Transform {
		/// <summary>
		/// Reads and writes localPosition's x and y, ignoring anchors and pivot, while Unity
		/// measures it from the anchor reference point, so they agree only when that point lies at
		/// the parent's pivot.
		/// </summary>
		public Vector2 anchoredPosition {
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}
}
