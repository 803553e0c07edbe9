// Stand-in for Unity's Resources folder and its prefabs. Prefabs are JSON files (<path>.prefab) under src/Resources:
// a GameObject tree, each object with name, tag, active flag, local transform, components and their field values.
// Other files load as text assets; art (sprites, textures, sounds, materials, fonts) has no files and loads as a
// blank placeholder named after its path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine {

	public static class Resources {
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		/// <summary>The Resources folder: GAME_RESOURCES, else the copy beside the program.</summary>
		public static string Root {
			get { return Environment.GetEnvironmentVariable("GAME_RESOURCES") ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		internal static void ClearCache() { cache.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type) {
			return LoadFrom(Root, path, type, cache);
		}

		/// <summary>Loads from a folder laid out like Resources (also used for the files of an asset bundle).</summary>
		internal static Object LoadFrom(string folder, string path, Type type, Dictionary<string, Object> assets) {
			path = (path ?? "").Replace('\\', '/').TrimStart('/');
			if (path.Length == 0) return null;
			bool wantsObject = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object);
			if (wantsObject) {
				var prefab = LoadPrefab(folder, path, assets);
				if (prefab != null) {
					if (type == typeof(GameObject) || type == typeof(Object)) return prefab;
					return prefab.GetComponent(type);
				}
				if (type != typeof(Object)) return null;
			}
			if (type == typeof(TextAsset) || type == typeof(Object)) {
				string key = "text:" + path;
				Object cached;
				if (assets.TryGetValue(key, out cached)) return cached;
				string dir = Path.GetDirectoryName(Path.Combine(folder, path));
				string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*")
					.FirstOrDefault(f => !f.EndsWith(".prefab")) : null;
				if (file == null) return null;
				var asset = new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
				assets[key] = asset;
				return asset;
			}
			// Any path that reaches here returns an object, even one that names no asset. Unity
			// returns null when nothing is at the path.
			return Placeholder(path, type, assets);
		}

		/// <summary>Art has no files: a blank asset of the asked type, the same object for the same path.</summary>
		internal static Object Placeholder(string path, Type type, Dictionary<string, Object> assets) {
			if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract) return null;
			string key = type.FullName + ":" + path;
			Object cached;
			if (assets.TryGetValue(key, out cached)) return cached;
			var asset = (Object)Activator.CreateInstance(type, true);
			asset.name = Path.GetFileName(path);
			assets[key] = asset;
			return asset;
		}

		static GameObject LoadPrefab(string folder, string path, Dictionary<string, Object> assets) {
			string key = "prefab:" + path;
			Object cached;
			if (assets.TryGetValue(key, out cached)) return (GameObject)cached;
			string file = Path.Combine(folder, path + ".prefab");
			if (!File.Exists(file)) return null;
			return PrefabReader.Read(JObject.Parse(File.ReadAllText(file)), Path.GetFileName(path),
				(p, t) => LoadFrom(folder, p, t, assets) ?? (assets == cache ? null : Load(p, t)),
				go => assets[key] = go);
		}

		/// <summary>
		/// The load finishes before this returns, so asset is set at once. In Unity the load runs
		/// in the background, and asset is only ready once the request is done.
		/// </summary>
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest { asset = Load<T>(path) }; }
		public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { asset = Load(path, type) }; }
		/// <summary>
		/// Nothing is freed: cached prefabs, text assets and placeholders all stay. Unity unloads
		/// assets that are no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class ResourceRequest : AsyncOperation {
		public Object asset { get; internal set; }
	}

	public class TextAsset : Object {
		public byte[] bytes { get; internal set; } = new byte[0];
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public override string ToString() { return text; }
	}

	/// <summary>Builds a prefab asset from its JSON description.</summary>
	public static class PrefabReader {
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal static GameObject Read(JObject json, string defaultName, Func<string, Type, Object> loadAsset, Action<GameObject> register) {
			var pending = new List<KeyValuePair<object, JObject>>();
			var root = Build(json, null, defaultName, pending);
			register(root);
			foreach (var p in pending) Apply(p.Key, p.Value, root, loadAsset);
			foreach (var go in root.Descendants(true)) foreach (var c in go.components.ToArray()) go.AddRequiredComponents(c);
			return root;
		}

		static GameObject Build(JObject j, Transform parent, string defaultName, List<KeyValuePair<object, JObject>> pending) {
			var go = new GameObject((string)j["name"] ?? defaultName, true);
			if (j["tag"] != null) go.tag = (string)j["tag"];
			if (j["active"] != null) go.activeSelf_ = (bool)j["active"];
			if ((bool?)j["rect"] == true) go.ReplaceTransform(new RectTransform());
			var tr = go.transform;
			if (j["position"] != null) tr.localPosition = (Vector3)Convert(j["position"], typeof(Vector3), null, null);
			if (j["rotation"] != null) tr.localRotation = (Quaternion)Convert(j["rotation"], typeof(Quaternion), null, null);
			if (j["scale"] != null) tr.localScale = (Vector3)Convert(j["scale"], typeof(Vector3), null, null);
			if (parent != null) { tr.parent_ = parent; parent.children.Add(tr); }
			foreach (JObject cj in (JArray)j["components"] ?? new JArray()) {
				var type = FindType((string)cj["type"]);
				if (type == null) { Debug.LogError("Prefab names an unknown type: " + cj["type"]); continue; }
				var c = (Component)Activator.CreateInstance(type, true);
				if (cj["enabled"] != null) ((Behaviour)c).enabled_ = (bool)cj["enabled"];
				go.AttachComponent(c, false);
				pending.Add(new KeyValuePair<object, JObject>(c, cj));
			}
			foreach (JObject child in (JArray)j["children"] ?? new JArray()) Build(child, tr, "GameObject", pending);
			return go;
		}

		public static Type FindType(string name) {
			Type t;
			if (types.TryGetValue(name, out t)) return t;
			t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(x => x != null);
			return types[name] = t;
		}

		static void Apply(object target, JObject j, GameObject root, Func<string, Type, Object> loadAsset) {
			foreach (var prop in j.Properties()) {
				if (prop.Name == "type" || (prop.Name == "enabled" && target is Behaviour)) continue;
				var type = target.GetType();
				FieldInfo f = null; PropertyInfo p = null;
				for (var t = type; t != null && f == null; t = t.BaseType) f = t.GetField(prop.Name, Members | BindingFlags.DeclaredOnly);
				if (f == null) p = type.GetProperty(prop.Name, Members);
				if (f == null && (p == null || !p.CanWrite)) throw new InvalidOperationException("Prefab sets an unknown member " + type.Name + "." + prop.Name);
				var value = Convert(prop.Value, f != null ? f.FieldType : p.PropertyType, root, loadAsset);
				if (f != null) f.SetValue(target, value); else p.SetValue(target, value);
			}
		}

		static float[] Floats(JToken t) { return t.Select(x => (float)x).ToArray(); }

		/// <summary>Turns a JSON value into a field value. "#path" names an object of this prefab ("#" is its root);
		/// any other string for an object field is a Resources path (another prefab, or art).</summary>
		static object Convert(JToken token, Type type, GameObject root, Func<string, Type, Object> loadAsset) {
			if (token.Type == JTokenType.Null) return null;
			if (type == typeof(Vector3)) { var f = Floats(token); return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0); }
			if (type == typeof(Vector2)) { var f = Floats(token); return new Vector2(f[0], f[1]); }
			if (type == typeof(Quaternion)) { var f = Floats(token); return f.Length == 4 ? new Quaternion(f[0], f[1], f[2], f[3]) : Quaternion.Euler(f[0], f[1], f[2]); }
			if (type == typeof(Color)) { var f = Floats(token); return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1); }
			if (type == typeof(Color32)) { var f = Floats(token); return (Color32)new Color(f[0] / 255f, f[1] / 255f, f[2] / 255f, f.Length > 3 ? f[3] / 255f : 1); }
			if (type == typeof(Rect)) { var f = Floats(token); return new Rect(f[0], f[1], f[2], f[3]); }
			if (type.IsEnum) return token.Type == JTokenType.String ? Enum.Parse(type, (string)token) : Enum.ToObject(type, (int)token);
			if (type == typeof(string) || type.IsPrimitive) return token.ToObject(type);
			if (typeof(Object).IsAssignableFrom(type)) {
				string s = (string)token;
				if (s.StartsWith("#")) {
					var t = s.Length == 1 ? root.transform : root.transform.Find(s.Substring(1));
					if (t == null) throw new InvalidOperationException("Prefab " + root.name + " has no object " + s);
					if (type == typeof(GameObject)) return t.gameObject;
					var c = t.GetComponent(type);
					if (c == null) throw new InvalidOperationException("Prefab object " + s + " has no " + type.Name);
					return c;
				}
				var asset = loadAsset(s, type);
				if (asset == null) throw new InvalidOperationException("Prefab " + root.name + " refers to a missing resource " + s);
				return asset;
			}
			if (type.IsArray) {
				var arr = (JArray)token;
				var a = Array.CreateInstance(type.GetElementType(), arr.Count);
				for (int i = 0; i < arr.Count; i++) a.SetValue(Convert(arr[i], type.GetElementType(), root, loadAsset), i);
				return a;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				var list = (System.Collections.IList)Activator.CreateInstance(type);
				foreach (var e in (JArray)token) list.Add(Convert(e, type.GetGenericArguments()[0], root, loadAsset));
				return list;
			}
			var obj = Cloner.NewInstance(type);
			Apply(obj, (JObject)token, root, loadAsset);
			return obj;
		}
	}
}
