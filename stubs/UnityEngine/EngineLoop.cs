// Stand-in for the Unity engine's player loop: the scene's objects, the script messages (Awake, OnEnable, Start,
// Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy), coroutines and simulated time. The host (start/) and the
// tests drive it one frame at a time; nothing waits on the wall clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class EngineLoop {
		public const float FixedStep = 0.02f;
		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
		static float fixedAccumulator;

		/// <summary>Raised once per fixed step, after FixedUpdate; the 2D physics stand-in steps here.</summary>
		public static event Action<float> onFixedStep;
		/// <summary>Raised when the game quits or the loop is reset.</summary>
		public static event Action onQuit;

		/// <summary>Forgets every object, restarts time and reloads PlayerPrefs (tests start each case with this).</summary>
		public static void Reset() {
			if (onQuit != null) onQuit();
			// Like a process that ends, the old objects are gone (without messages): references kept in statics read null.
			foreach (var root in roots) foreach (var go in root.Descendants(true)) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
			roots.Clear(); behaviours.Clear(); routines.Clear(); pendingDestroys.Clear();
			Time.Reset();
			fixedAccumulator = 0;
			PlayerPrefs.Reload();
			Resources.ClearCache();
			Debug.log.Clear();
		}

		/// <summary>As Unity's player quits: the app goes to the background, then quits, then PlayerPrefs are saved.</summary>
		public static void Quit() {
			Broadcast("OnApplicationPause", true);
			Broadcast("OnApplicationQuit");
			PlayerPrefs.Save();
			if (onQuit != null) onQuit();
		}

		/// <summary>Runs one frame of the given length.</summary>
		public static void RunFrame(float dt) {
			Time.Advance(dt);
			RunStarts();
			fixedAccumulator += dt;
			// Every whole fixed step held in dt runs here, with no cap, unlike Unity, whose
			// Time.maximumDeltaTime limits how many fixed steps a single long frame can run.
			while (fixedAccumulator >= FixedStep) {
				fixedAccumulator -= FixedStep;
				ForEachRunning("FixedUpdate");
				if (onFixedStep != null) onFixedStep(FixedStep);
			}
			RunStarts();
			ForEachRunning("Update");
			ResumeRoutines();
			ForEachRunning("LateUpdate");
			ProcessDestroys();
		}

		/// <summary>Runs frames of 1/30 s until the given simulated time has passed.</summary>
		public static void Run(float seconds, float frame = 1f / 30f) {
			float end = Time.time + seconds - 0.0001f;
			do RunFrame(frame); while (Time.time < end);
		}

		// ---- scene ----
		internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
		internal static void RemoveRoot(GameObject go) { roots.Remove(go); }
		/// <summary>Root objects of the scene, in creation order.</summary>
		public static IEnumerable<GameObject> SceneObjects() { return roots.Where(r => !r.destroyed).ToList(); }

		static bool Running(MonoBehaviour b) {
			return !b.destroyed && b.awoken && b.enabled_ && b.gameObject.activeInHierarchy;
		}

		static void ForEachRunning(string message) {
			foreach (var b in behaviours.ToArray()) {
				if (!Running(b) || !b.started) continue;
				Call(b, message);
			}
		}

		static void RunStarts() {
			foreach (var b in behaviours.ToArray()) {
				if (b.started || !Running(b)) continue;
				b.started = true;
				Call(b, "Start");
			}
		}

		internal static MethodInfo FindMethod(Type type, string name) {
			MethodInfo m;
			if (methodCache.TryGetValue((type, name), out m)) return m;
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod);
				if (m != null) break;
			}
			methodCache[(type, name)] = m;
			return m;
		}

		/// <summary>Calls a script message if the behaviour has it; an IEnumerator result runs as a coroutine.</summary>
		internal static void Call(MonoBehaviour b, string message, object arg = null) {
			var m = FindMethod(b.GetType(), message);
			if (m == null) return;
			object result;
			try {
				result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
				if (ThrowExceptions) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				return;
			}
			if (result is IEnumerator routine) StartCoroutine(b, routine);
		}

		/// <summary>When true (the tests), an exception in a script message is rethrown instead of only logged.</summary>
		public static bool ThrowExceptions;

		internal static void SendMessage(GameObject go, string method, object arg) {
			foreach (var b in go.components.OfType<MonoBehaviour>().ToArray()) if (Running(b)) Call(b, method, arg);
		}

		/// <summary>Sends a message (e.g. OnApplicationPause) to every running script.</summary>
		public static void Broadcast(string message, object arg = null) {
			foreach (var b in behaviours.ToArray()) if (Running(b)) Call(b, message, arg);
		}

		// ---- lifecycle ----
		internal static void ComponentAdded(Component c) {
			var b = c as MonoBehaviour;
			if (b == null) return;
			behaviours.Add(b);
			if (c.gameObject.activeInHierarchy) Awaken(b);
		}

		static void Awaken(MonoBehaviour b) {
			if (b.awoken || b.destroyed) return;
			b.awoken = true;
			Call(b, "Awake");
			if (!b.destroyed && b.enabled_ && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		/// <summary>Registers a freshly built hierarchy (Instantiate) and awakens it, parents first.</summary>
		internal static void HierarchyCreated(GameObject root) {
			var all = root.Descendants(true).ToList();
			foreach (var go in all) {
				go.isAsset = false;
				foreach (var b in go.components.OfType<MonoBehaviour>()) behaviours.Add(b);
			}
			foreach (var go in all) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (var b in go.components.OfType<MonoBehaviour>().ToArray()) Awaken(b);
			}
		}

		internal static void ActiveChanged(GameObject go, bool nowActive) {
			foreach (var g in go.Descendants(true).ToList()) {
				foreach (var b in g.components.OfType<MonoBehaviour>().ToArray()) {
					if (b.destroyed) continue;
					if (nowActive) {
						if (!g.activeInHierarchy) continue;
						if (!b.awoken) Awaken(b);
						else if (b.enabled_) Call(b, "OnEnable");
					} else if (b.awoken && ActiveBelow(g, go)) {
						StopAllCoroutines(b);
						if (b.enabled_) Call(b, "OnDisable");
					}
				}
			}
		}

		static bool ActiveBelow(GameObject g, GameObject top) {
			for (var t = g.transform; t != top.transform; t = t.parent_) if (!t.gameObject.activeSelf_) return false;
			return true;
		}

		internal static void EnabledChanged(Behaviour c, bool value) {
			var b = c as MonoBehaviour;
			if (b == null || !b.gameObject.activeInHierarchy) return;
			if (!b.awoken) { if (value) Awaken(b); return; }
			Call(b, value ? "OnEnable" : "OnDisable");
		}

		internal static void ScheduleDestroy(Object obj, float delay) {
			pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void ProcessDestroys() {
			var due = pendingDestroys.Where(p => p.Value <= Time.time + 0.00001f).ToList();
			foreach (var p in due) {
				pendingDestroys.Remove(p);
				if (p.Key) DestroyNow(p.Key);
			}
		}

		internal static void DestroyNow(Object obj) {
			var go = obj as GameObject;
			if (go != null) {
				bool active = go.activeInHierarchy;
				var all = go.Descendants(true).ToList();
				foreach (var g in all)
					foreach (var b in g.components.OfType<MonoBehaviour>().ToArray()) {
						if (b.awoken && active && g.activeInHierarchy && b.enabled_) Call(b, "OnDisable");
						if (b.awoken) Call(b, "OnDestroy");
					}
				if (go.transform.parent_ != null) go.transform.parent_.children.Remove(go.transform);
				go.transform.parent_ = null;
				roots.Remove(go);
				foreach (var g in all) {
					g.destroyed = true;
					foreach (var c in g.components) Forget(c);
				}
				return;
			}
			var comp = obj as Component;
			// A Transform here takes its whole object with it, unlike Unity, which refuses to
			// destroy a Transform component and logs an error instead.
			if (comp is Transform) { DestroyNow(comp.gameObject); return; }
			if (comp != null) {
				var b = comp as MonoBehaviour;
				if (b != null && b.awoken) {
					if (b.enabled_ && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
					Call(b, "OnDestroy");
				}
				comp.gameObject.components.Remove(comp);
				Forget(comp);
				return;
			}
			obj.destroyed = true;
		}

		static void Forget(Component c) {
			c.destroyed = true;
			var b = c as MonoBehaviour;
			if (b != null) { behaviours.Remove(b); StopAllCoroutines(b); }
		}

		// ---- coroutines ----
		sealed class Routine {
			public MonoBehaviour owner;
			public IEnumerator root;
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object waitingFor;
			public float resumeAt;
			public Coroutine handle;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			// The owner's state is not checked here, so a coroutine starts even on an inactive
			// object, unlike Unity, which logs an error and does not start it.
			if (routine == null) throw new NullReferenceException("routine is null");
			var r = new Routine { owner = owner, root = routine, handle = new Coroutine() };
			r.stack.Push(routine);
			routines.Add(r);
			Step(r);
			return r.handle;
		}

		static void Finish(Routine r) {
			routines.Remove(r);
			r.handle.isDone = true;
		}

		/// <summary>Runs a coroutine until its next yield that has to wait.</summary>
		static void Step(Routine r) {
			r.waitingFor = null;
			while (true) {
				if (r.handle.isDone) return;
				if (r.owner.destroyed) { Finish(r); return; }
				var top = r.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Finish(r);
					Debug.LogException(e);
					if (ThrowExceptions) throw;
					return;
				}
				if (r.handle.isDone) return;
				if (!more) {
					r.stack.Pop();
					if (r.stack.Count == 0) { Finish(r); return; }
					continue;
				}
				var y = top.Current;
				if (y is CustomYieldInstruction cy) { if (!cy.keepWaiting) continue; r.waitingFor = cy; return; }
				if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
				if (y is WaitForSeconds w) { r.resumeAt = Time.time + w.seconds - 0.00001f; r.waitingFor = w; return; }
				if (y is Coroutine c) { if (c.isDone) continue; r.waitingFor = c; return; }
				if (y is AsyncOperation op) { if (op.isDone) continue; r.waitingFor = op; return; }
				r.waitingFor = FrameWait;
				r.resumeAt = Time.frameCount;
				return;
			}
		}
		static readonly object FrameWait = new object();

		static bool Ready(Routine r) {
			var w = r.waitingFor;
			if (w == FrameWait) return Time.frameCount > r.resumeAt;
			if (w is WaitForSeconds) return Time.time >= r.resumeAt;
			if (w is Coroutine c) return c.isDone;
			if (w is AsyncOperation op) return op.isDone;
			if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
			return true;
		}

		static void ResumeRoutines() {
			foreach (var r in routines.ToArray()) {
				if (r.handle.isDone || !routines.Contains(r)) continue;
				if (r.owner.destroyed) { Finish(r); continue; }
				if (!r.owner.gameObject.activeInHierarchy) continue;
				if (Ready(r)) Step(r);
			}
		}

		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine) {
			if (routine == null) return;
			foreach (var r in routines.Where(x => x.owner == owner && (x.root == routine || x.stack.Contains(routine))).ToList()) Finish(r);
		}
		internal static void StopCoroutine(MonoBehaviour owner, Coroutine handle) {
			if (handle == null) return;
			foreach (var r in routines.Where(x => x.owner == owner && x.handle == handle).ToList()) Finish(r);
		}
		internal static void StopAllCoroutines(MonoBehaviour owner) {
			foreach (var r in routines.Where(x => x.owner == owner).ToList()) Finish(r);
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { internal bool isDone; }
	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public abstract class CustomYieldInstruction : IEnumerator {
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; } = true;
		/// <summary>
		/// Progress here is only 0 or 1, unlike Unity, which reports values in between while an
		/// operation is loading.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	public static class Time {
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		/// <summary>
		/// This gives simulated time here, so it stops with the loop, unlike Unity, which gives the
		/// real time passed since startup.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
		public static int frameCount { get; private set; }
		internal static void Advance(float dt) { deltaTime = dt; time += dt; frameCount++; }
		internal static void Reset() { time = 0; deltaTime = 0; frameCount = 0; }
	}
}
