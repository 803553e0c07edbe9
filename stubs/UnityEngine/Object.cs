// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour):
// only what the game calls, with the behaviour its code relies on. Written from the callers in src/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		static int nextId = 1;
		internal readonly int instanceId = nextId++;
		internal bool destroyed;
		string _name = "";

		public virtual string name { get { return _name; } set { _name = value ?? ""; } }

		public int GetInstanceID() { return instanceId; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object u ? this == u : (o == null && IsNull(this)); }
		public override int GetHashCode() { return instanceId; }
		/// <summary>
		/// Gives the type name without its namespace, as "Cube (GameObject)", unlike Unity, which
		/// writes the full name, as "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return Cloner.Instantiate(original, parent, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, null, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Instantiate(original, parent, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Instantiate(original, parent, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Instantiate(original, null, position, rotation); }

		/// <summary>Destroys at the end of the frame (or after t seconds), as Unity does.</summary>
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) {
			if (IsNull(obj)) return;
			EngineLoop.ScheduleDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj) {
			if (IsNull(obj)) return;
			EngineLoop.DestroyNow(obj);
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) {
			foreach (var go in EngineLoop.SceneObjects().SelectMany(r => r.Descendants(false))) {
				if (type == typeof(GameObject)) return go;
				var c = go.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf_ = true;
		/// <summary>True for prefab assets loaded from Resources: they get no messages and never run.</summary>
		internal bool isAsset;
		internal bool awakened;
		string _tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false) {
			foreach (var t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset) {
			this.name = name;
			isAsset = asset;
			var tr = new Transform();
			tr.gameObject = this;
			this.components.Add(tr);
			if (!asset) EngineLoop.AddRoot(this);
			awakened = !asset;
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is taken as a tag here, unlike Unity, which throws when the tag is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag { get { return _tag; } set { _tag = value; } }
		public bool activeSelf { get { return activeSelf_; } }
		public bool activeInHierarchy {
			get {
				for (var t = transform; t != null; t = t.parent) if (!t.gameObject.activeSelf_) return false;
				return true;
			}
		}

		public void SetActive(bool value) {
			if (activeSelf_ == value) return;
			bool wasActive = activeInHierarchy;
			activeSelf_ = value;
			bool nowActive = activeInHierarchy;
			if (wasActive != nowActive && !isAsset) EngineLoop.ActiveChanged(this, nowActive);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type, true);
			AttachComponent(c, true);
			if (!isAsset) EngineLoop.ComponentAdded(c);
			return c;
		}
		internal void AttachComponent(Component c, bool withRequirements) {
			c.gameObject = this;
			components.Add(c);
			if (withRequirements) AddRequiredComponents(c);
		}
		/// <summary>[RequireComponent]: adds the components a script needs that its object lacks.</summary>
		internal void AddRequiredComponents(Component c) {
			foreach (RequireComponent req in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in req.types)
					if (t != null && GetComponent(t) == null && !t.IsAbstract) {
						var dep = (Component)Activator.CreateInstance(t, true);
						AttachComponent(dep, true);
						if (!isAsset) EngineLoop.ComponentAdded(dep);
					}
		}
		internal void ReplaceTransform(Transform t) {
			t.gameObject = this;
			components[0] = t;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) {
			foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }
		public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive) {
			return Descendants(includeInactive).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			return Descendants(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
		}
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) {
			return Descendants(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public Component GetComponentInParent(Type type) {
			// Inactive objects on the way up are searched too here, unlike Unity, whose
			// GetComponentInParent without includeInactive finds components only on active
			// objects.
			for (var t = transform; t != null; t = t.parent) {
				var c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		/// <summary>This object and its descendants, depth first; inactive branches only when asked.</summary>
		internal IEnumerable<GameObject> Descendants(bool includeInactive) {
			if (!includeInactive && !activeInHierarchy) yield break;
			var stack = new Stack<Transform>();
			stack.Push(transform);
			while (stack.Count > 0) {
				var t = stack.Pop();
				if (t.destroyed || (!includeInactive && !t.gameObject.activeSelf_)) continue;
				yield return t.gameObject;
				for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
			}
		}

		/// <summary>Finds an active object by name, or by a path such as "Parent/Child".</summary>
		public static GameObject Find(string name) {
			if (string.IsNullOrEmpty(name)) return null;
			var path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			foreach (var root in EngineLoop.SceneObjects()) {
				if (!root.activeInHierarchy) continue;
				if (slash < 0) {
					var hit = root.Descendants(false).FirstOrDefault(g => g.name == path);
					if (hit != null) return hit;
				} else if (root.transform.parent == null && root.name == path.Substring(0, slash)) {
					var t = root.transform.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			}
			return null;
		}
		/// <summary>
		/// An undefined tag just matches nothing here and gives an empty array, unlike Unity, which
		/// throws for a tag that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return EngineLoop.SceneObjects().SelectMany(r => r.Descendants(false)).Where(g => g.tag == tag).ToArray();
		}
		/// <summary>
		/// A message that no running script takes is dropped silently here, unlike Unity, whose
		/// default SendMessage logs an error when the message has no receiver.
		/// </summary>
		public void SendMessage(string method, object arg = null) { EngineLoop.SendMessage(this, method, arg); }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject != null ? gameObject.name : base.name; } set { if (gameObject != null) gameObject.name = value; else base.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return gameObject.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type) { return gameObject.GetComponentInChildren(type); }
		public Component GetComponentInChildren(Type type, bool includeInactive) { return gameObject.GetComponentInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return gameObject.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
		public Component GetComponentInParent(Type type) { return gameObject.GetComponentInParent(type); }
		public void SendMessage(string method, object arg = null) { gameObject.SendMessage(method, arg); }
	}

	public class Behaviour : Component {
		internal bool enabled_ = true;
		public bool enabled {
			get { return enabled_; }
			set {
				if (enabled_ == value) return;
				enabled_ = value;
				if (gameObject != null && !gameObject.isAsset) EngineLoop.EnabledChanged(this, value);
			}
		}
		public bool isActiveAndEnabled { get { return enabled_ && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }
		public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutine(this, routine); }
		public void StopCoroutine(Coroutine routine) { EngineLoop.StopCoroutine(this, routine); }
		public void StopAllCoroutines() { EngineLoop.StopAllCoroutines(this); }
	}
}
