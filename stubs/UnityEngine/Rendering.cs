// Stand-in for Unity's rendering side (renderers, sprites, textures, materials, cameras, screen, particles, animators,
// lens flares, 3D box colliders): state only, no pixels. Written from the game's callers.
using System.Collections.Generic;

namespace UnityEngine {

	public class Renderer : Behaviour {
		/// <summary>What the renderer draws, in local units (nothing is drawn here, so a prefab or a plug-in sets it).</summary>
		public Bounds localBounds { get; set; }
		public Material[] sharedMaterials { get; set; } = new Material[0];

		/// <summary>The world-space box of localBounds.</summary>
		public Bounds bounds {
			get {
				Vector3 s = transform.lossyScale, size = localBounds.size;
				return new Bounds(transform.TransformPoint(localBounds.center), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)));
			}
		}
		public Material sharedMaterial {
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
		}
		/// <summary>This renderer's own copies of its materials, made on first use as Unity does (at least one).</summary>
		public Material[] materials {
			get {
				if (sharedMaterials.Length == 0) sharedMaterials = new Material[1];
				for (int i = 0; i < sharedMaterials.Length; i++) {
					var m = sharedMaterials[i];
					if (m != null && m.owner == this) continue;
					sharedMaterials[i] = m = m != null ? new Material(m) : new Material();
					m.owner = this;
				}
				return (Material[])sharedMaterials.Clone();
			}
			set { sharedMaterials = value; }
		}
		public Material material { get { return materials[0]; } set { sharedMaterial = value; } }
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class Sprite : Object {
		/// <summary>Its size in local units; a placeholder is one unit square, centred.</summary>
		public Bounds bounds { get; private set; } = new Bounds(Vector3.zero, new Vector3(1, 1, 0));
	}

	public class Texture : Object {
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture {
		/// <summary>A placeholder has no pixels.</summary>
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>Takes a PNG or JPEG file's size; false (and no change) for other data.</summary>
		public bool LoadImage(byte[] bytes) {
			if (bytes == null || bytes.Length < 24) return false;
			if (bytes[0] == 0x89 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G') {
				width = BigEndian(bytes, 16, 4); height = BigEndian(bytes, 20, 4);
			} else if (bytes[0] == 0xFF && bytes[1] == 0xD8) {
				int i = 2;
				while (i + 9 < bytes.Length && bytes[i] == 0xFF && !(bytes[i + 1] >= 0xC0 && bytes[i + 1] <= 0xC2)) i += 2 + BigEndian(bytes, i + 2, 2);
				if (i + 9 >= bytes.Length || bytes[i] != 0xFF) return false;
				height = BigEndian(bytes, i + 5, 2); width = BigEndian(bytes, i + 7, 2);
			} else return false;
			return true;
		}

		static int BigEndian(byte[] b, int at, int count) {
			int v = 0;
			for (int i = 0; i < count; i++) v = (v << 8) | b[at + i];
			return v;
		}
	}

	public class Material : Object {
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		/// <summary>The renderer this copy was made for (Renderer.materials).</summary>
		internal Renderer owner;

		public Material() { }
		public Material(Material source) {
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		/// <summary>Colours not set yet are white.</summary>
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
		public void SetTextureOffset(string propertyName, Vector2 value) { offsets[propertyName] = value; }
	}

	/// <summary>An orthographic camera looking along its forward axis.</summary>
	public class Camera : Behaviour {
		public float orthographicSize { get; set; } = 5f;

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main {
			get {
				foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera")) {
					var c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		/// <summary>Only set while a camera renders, and nothing renders here.</summary>
		public static Camera current { get { return null; } }

		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float u = UnitsPerPixel;
			var local = new Vector3((p.x - Screen.width / 2f) * u, (p.y - Screen.height / 2f) * u, p.z);
			return transform.position + transform.rotation * local;
		}
	}

	public static class Screen {
		public static int width { get; private set; } = 1136;
		public static int height { get; private set; } = 640;
	}

	public class ParticleSystem : Component {
		public float startSize { get; set; } = 1f;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		/// <summary>No particles are simulated: alive while playing.</summary>
		public bool IsAlive(bool withChildren) { return isPlaying; }
	}

	public class Animator : Behaviour {
		/// <summary>An animation event: time seconds after the trigger, the clip it starts calls function on the object's scripts.</summary>
		[System.Serializable]
		public class TriggerEvent { public string trigger, function; public float time; }

		/// <summary>Every trigger set, in order.</summary>
		public List<string> triggers = new List<string>();
		public List<TriggerEvent> events = new List<TriggerEvent>();
		public void SetTrigger(string name) {
			triggers.Add(name);
			var host = GetComponent<MonoBehaviour>();
			foreach (var e in events) if (e.trigger == name && host != null) host.StartCoroutine(Fire(e));
		}
		System.Collections.IEnumerator Fire(TriggerEvent e) {
			yield return new WaitForSeconds(e.time);
			gameObject.SendMessage(e.function);
		}
	}

	public class LensFlare : Behaviour {
		public float brightness { get; set; } = 1f;
	}

	public class BoxCollider : Behaviour {
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		/// <summary>The world-space box (rotation ignored).</summary>
		public Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)));
			}
		}
	}
}
