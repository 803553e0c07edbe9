// The host's part of running the game, as Unity's player does it: it runs the engine loop, instantiates the first
// prefab (as Unity loads the first scene), passes on the player's taps, holds and mouse moves, and reads the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Start {

	public static class Host {
		public const float Frame = 1f / 30f;

		/// <summary>Starts the game from a prefab of src/Resources, the way Unity opens its first scene.</summary>
		public static GameObject Boot(string prefabName) {
			EngineLoop.Reset();
			// Unity loads the game's scripts before its first scene; here their assembly is loaded before the first prefab names them.
			System.Reflection.Assembly.Load("Game");
			var prefab = Resources.Load<GameObject>(prefabName);
			if (prefab == null) throw new ArgumentException("No prefab named " + prefabName + " in " + Resources.Root);
			var root = (GameObject)UnityEngine.Object.Instantiate(prefab);
			root.name = prefab.name;
			EngineLoop.RunFrame(Frame);
			return root;
		}

		public static void Wait(float seconds) { EngineLoop.Run(seconds, Frame); }

		static string PathOf(Transform t) {
			var parts = new List<string>();
			for (; t != null; t = t.parent) parts.Add(t.name);
			parts.Reverse();
			return string.Join("/", parts);
		}

		static IEnumerable<GameObject> Active() {
			return EngineLoop.SceneObjects().SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject);
		}

		static List<KeyValuePair<string, tk2dUIItem>> ActiveButtons() {
			var list = Active().Select(g => g.GetComponents<tk2dUIItem>().FirstOrDefault(b => b.enabled)).Where(b => b != null)
				.Select(b => new KeyValuePair<string, tk2dUIItem>(PathOf(b.transform), b)).ToList();
			// Buttons that share a path are told apart by their order: "path#1", "path#2"...
			return list.Select(b => list.Count(o => o.Key == b.Key) == 1 ? b
				: new KeyValuePair<string, tk2dUIItem>(b.Key + "#" + (list.Where(o => o.Key == b.Key).ToList().IndexOf(b) + 1), b.Value)).ToList();
		}

		/// <summary>The active buttons, by object path.</summary>
		public static List<string> Buttons() {
			return ActiveButtons().Select(b => b.Key).ToList();
		}

		/// <summary>Every active text, by object path.</summary>
		public static List<KeyValuePair<string, string>> Texts() {
			var list = new List<KeyValuePair<string, string>>();
			foreach (var g in Active()) {
				foreach (var c in g.GetComponents<Component>()) {
					string text = c is ITextComponent itc ? itc.text : c is TMPro.TextMeshPro tmp ? tmp.text : null;
					if (text != null && (!(c is Behaviour b) || b.enabled)) list.Add(new KeyValuePair<string, string>(PathOf(g.transform), text));
				}
			}
			return list;
		}

		/// <summary>The text shown by the first active text object whose name or path ends with the given name.</summary>
		public static string Text(string name) {
			return Texts().Where(t => Matches(t.Key, name)).Select(t => t.Value).FirstOrDefault();
		}

		static bool Matches(string path, string name) { return path == name || path.EndsWith("/" + name); }

		public static tk2dUIItem Button(string name) {
			var item = ActiveButtons().Where(b => Matches(b.Key, name) || Matches(b.Key, name + "#1")).Select(b => b.Value).FirstOrDefault();
			if (item == null) throw new ArgumentException("No active button " + name);
			return item;
		}

		public static void Tap(string name) {
			Button(name).Tap();
			EngineLoop.RunFrame(Frame);
		}

		public static void Hold(string name, float seconds) {
			var item = Button(name);
			item.Press();
			Wait(seconds);
			item.Release();
			EngineLoop.RunFrame(Frame);
		}

		public static void Mouse(float x, float y, string action) {
			bool down = action == "down" || (action == "move" && Input.GetMouseButton(0));
			Input.SetMouse(new Vector3(x, y, 0), down);
			EngineLoop.RunFrame(Frame);
		}

		public static string Screen() {
			var sb = new StringBuilder();
			foreach (var t in Texts()) sb.Append("text ").Append(t.Key).Append(": ").Append(t.Value.Replace("\n", "\\n")).Append('\n');
			foreach (var b in ActiveButtons()) {
				var sprite = b.Value.GetComponentInChildren<tk2dBaseSprite>();
				sb.Append("button ").Append(b.Key);
				if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) sb.Append(" [").Append(sprite.spriteName).Append(']');
				sb.Append('\n');
			}
			return sb.ToString();
		}

		/// <summary>Runs one command line; returns false on quit.</summary>
		public static bool Execute(string line) {
			var words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return true;
			float F(int i) { return float.Parse(words[i], CultureInfo.InvariantCulture); }
			switch (words[0]) {
				case "tap": Tap(words[1]); break;
				case "hold": Hold(words[1], F(2)); break;
				case "mouse": Mouse(F(1), F(2), words[3]); break;
				case "wait": Wait(F(1)); break;
				case "show": break;
				case "quit": EngineLoop.Quit(); return false;
				default: throw new ArgumentException("Unknown command " + words[0]);
			}
			return true;
		}
	}

	public static class Program {
		public static int Main(string[] args) {
			Host.Boot(args.Length > 0 ? args[0] : "Boot");
			Host.Wait(1);
			Console.Write(Host.Screen());
			string line;
			while ((line = Console.ReadLine()) != null) {
				bool more;
				try {
					more = Host.Execute(line);
				} catch (ArgumentException e) when (e.TargetSite.DeclaringType == typeof(Host)) {
					Console.WriteLine("error: " + e.Message);
					continue;
				} catch (Exception e) {
					// As in Unity's player, a script's exception is logged and the game goes on.
					Debug.LogException(e);
					more = true;
				}
				if (!more) return 0;
				Console.WriteLine("--- " + line.Trim());
				Console.Write(Host.Screen());
			}
			EngineLoop.Quit();
			return 0;
		}
	}
}
