// Stand-in for Unity's Object.Instantiate: an independent copy of a hierarchy, its components and their serialized
// field values; references to objects inside the copied hierarchy point at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	static class Cloner {
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly engine = typeof(Object).Assembly;

		internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation) {
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) {
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<Object, Object>(), true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var clone = CloneTree(source, map);
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map, pair.Key.GetType().Assembly == engine);
			clone.name = source.name + "(Clone)";
			if (parent != null) clone.transform.SetParent(parent, false);
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			if (parent == null) EngineLoop.AddRoot(clone);
			EngineLoop.HierarchyCreated(clone);
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map) {
			var go = new GameObject(src.name, true);
			go.tag = src.tag; go.activeSelf_ = src.activeSelf_;
			var st = src.transform;
			if (st is RectTransform) go.ReplaceTransform(new RectTransform());
			var tr = go.transform;
			tr.localPosition = st.localPosition; tr.localRotation = st.localRotation; tr.localScale = st.localScale;
			map[src] = go; map[st] = tr;
			foreach (var c in src.components) {
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b) ((Behaviour)copy).enabled_ = b.enabled_;
				go.AttachComponent(copy, false);
				map[c] = copy;
			}
			foreach (var child in st.children) {
				if (child.destroyed) continue;
				var cc = CloneTree(child.gameObject, map);
				cc.transform.parent_ = tr;
				tr.children.Add(cc.transform);
			}
			return go;
		}

		/// <summary>Engine and plug-in components copy all their fields; game scripts copy what Unity serializes.</summary>
		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, bool all, int depth = 0) {
			for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
				foreach (var f in t.GetFields(Fields)) {
					if (f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!all && !IsSerialized(f)) continue;
					f.SetValue(dst, CloneValue(f.GetValue(src), map, all, depth));
				}
			}
		}

		static bool IsSerialized(FieldInfo f) {
			if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized) return false;
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
			return SerializableType(f.FieldType);
		}

		internal static bool SerializableType(Type t) {
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && SerializableType(t.GetGenericArguments()[0]);
			if (t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.IsValueType && t.Namespace == "UnityEngine") return true;
			return t.IsSerializable && t.Assembly != typeof(object).Assembly;
		}

		/// <summary>Like Unity, a serialized class without a parameterless constructor is made without running one.</summary>
		internal static object NewInstance(Type t) {
			if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}

		static object CloneValue(object v, Dictionary<Object, Object> map, bool all, int depth) {
			// A null plain-class field stays null in this copy, whereas Unity's serializer fills
			// such a field with a default instance of the field's type.
			if (v == null) return null;
			if (v is Object o) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			var t = v.GetType();
			if (t.IsValueType || v is string || depth > 10) return v;
			if (v is Array a) {
				var copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map, all, depth + 1), i);
				return copy;
			}
			if (v is IList list && t.IsGenericType) {
				var copy = (IList)Activator.CreateInstance(t);
				foreach (var e in list) copy.Add(CloneValue(e, map, all, depth + 1));
				return copy;
			}
			if (v is IDictionary dict && t.IsGenericType) {
				var copy = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in dict) copy[e.Key] = CloneValue(e.Value, map, all, depth + 1);
				return copy;
			}
			if (!t.IsSerializable) return v;
			// The copy takes the value's runtime type, whereas Unity's serializer, without
			// SerializeReference, rebuilds a plain class as the field's declared type.
			var obj = NewInstance(t);
			CopyFields(v, obj, map, all || t.Assembly == engine, depth + 1);
			return obj;
		}
	}
}
