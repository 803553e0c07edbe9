// Stand-in for Unity's WWW, WWWForm, Caching and AssetBundle, written from the game's callers. Requests are real HTTP,
// done in the constructor (nothing waits on the wall clock). An asset bundle is a zip laid out
// like src/Resources, unzipped into a disk cache (GAME_CACHE_DIR, default a temp folder) by url file name and version;
// its download takes GAME_BUNDLE_DOWNLOAD_SECONDS of the engine's time (default 0), its progress rising evenly.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine {

	public class WWW : CustomYieldInstruction, IDisposable {
		// Only the game server on this machine is reached: no proxy.
		static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false });
		string bundleFolder;
		AssetBundle bundle;
		/// <summary>The engine times the download started and ends.</summary>
		float startTime, doneTime;

		public byte[] bytes { get; private set; } = new byte[0];
		/// <summary>Null when the request succeeded (2xx).</summary>
		public string error { get; private set; }
		public bool isDone { get { return Time.realtimeSinceStartup >= doneTime; } }
		public float progress { get { return isDone ? 1f : (Time.realtimeSinceStartup - startTime) / (doneTime - startTime); } }
		public override bool keepWaiting { get { return !isDone; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { var t = new Texture2D(); t.LoadImage(bytes); return t; } }
		/// <summary>The bundle of LoadFromCacheOrDownload; null if it could not be had or is still downloading.</summary>
		public AssetBundle assetBundle {
			get {
				if (bundle == null && bundleFolder != null && isDone) bundle = new AssetBundle(bundleFolder);
				return bundle;
			}
		}

		WWW() { }
		/// <summary>Frees the downloaded bytes; a bundle already had stays loaded.</summary>
		public void Dispose() { bytes = new byte[0]; }
		public WWW(string url) { Send(url, null, null); }
		public WWW(string url, WWWForm form) { Send(url, form.data, form.headers); }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) { Send(url, postData, headers); }

		/// <summary>GET without a body, else POST.</summary>
		void Send(string url, byte[] body, Dictionary<string, string> headers) {
			try {
				var request = new HttpRequestMessage(body == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (body != null) request.Content = new ByteArrayContent(body);
				if (headers != null)
					foreach (var h in headers) {
						if (h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase) && request.Content != null) {
							request.Content.Headers.Remove(h.Key);
							request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						} else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				using (var response = client.Send(request))
				using (var stream = response.Content.ReadAsStream())
				using (var copy = new MemoryStream()) {
					stream.CopyTo(copy);
					bytes = copy.ToArray();
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception e) {
				error = e.Message;
			}
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return LoadFromCacheOrDownload(url, version, 0); }
		/// <summary>The cached bundle of this url file name and version, else downloads and caches it.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) {
			string folder = Caching.Folder(url, version);
			if (Directory.Exists(folder)) return new WWW { bundleFolder = folder };
			var www = new WWW(url);
			if (www.error != null) return www;
			float seconds;
			float.TryParse(Environment.GetEnvironmentVariable("GAME_BUNDLE_DOWNLOAD_SECONDS"), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
			www.startTime = Time.realtimeSinceStartup;
			www.doneTime = www.startTime + seconds;
			string part = folder + ".part";
			try {
				if (Directory.Exists(part)) Directory.Delete(part, true);
				using (var zip = new ZipArchive(new MemoryStream(www.bytes))) zip.ExtractToDirectory(part);
				Directory.Move(part, folder);
				www.bundleFolder = folder;
			} catch (Exception e) {
				www.error = "Not an asset bundle: " + e.Message;
			}
			return www;
		}
	}

	public class WWWForm {
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(CultureInfo.InvariantCulture)); }
		public byte[] data {
			get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)))); }
		}
		public Dictionary<string, string> headers {
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}

	public static class Caching {
		public static bool ready { get { return true; } }

		public static bool IsVersionCached(string url, int version) { return Directory.Exists(Folder(url, version)); }

		/// <summary>Keyed by the url's file name, not the whole url: the game asks for a bundle it downloaded from a
		/// server url again by "name_assetBundle" alone.</summary>
		internal static string Folder(string url, int version) {
			string root = Environment.GetEnvironmentVariable("GAME_CACHE_DIR") ?? Path.Combine(Path.GetTempPath(), "game-cache");
			string file = (url ?? "").Split('?', '#')[0];
			file = file.Substring(file.LastIndexOf('/') + 1);
			foreach (char c in Path.GetInvalidFileNameChars()) file = file.Replace(c, '_');
			return Path.Combine(root, file.Length > 0 ? file : "_", version.ToString(CultureInfo.InvariantCulture));
		}
	}

	public class AssetBundle : Object {
		string folder;
		readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		/// <summary>The bundle's files, relative and without extension, listed once: an unpacked bundle does not change.</summary>
		List<string> files;

		AssetBundle() { }
		internal AssetBundle(string folder) {
			this.folder = folder;
			name = Path.GetFileName(Path.GetDirectoryName(folder));
		}

		/// <summary>An asset by its path inside the bundle, or by its file name alone; art loads as a placeholder.</summary>
		public Object LoadAsset(string name, Type type) {
			if (folder == null || string.IsNullOrEmpty(name)) return null;
			return Resources.LoadFrom(folder, Find(name.Replace('\\', '/').TrimStart('/')), type, assets);
		}
		public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest { asset = LoadAsset(name, type) }; }

		/// <summary>Unload(true) also destroys the assets loaded from the bundle.</summary>
		public void Unload(bool unloadAllLoadedObjects) {
			if (unloadAllLoadedObjects) foreach (var a in assets.Values.ToList()) DestroyImmediate(a);
			assets.Clear();
			folder = null;
		}

		string Find(string path) {
			if (files == null) files = Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories)
				.Select(f => Path.ChangeExtension(Path.GetRelativePath(folder, f), null).Replace('\\', '/')).ToList();
			if (files.Contains(path)) return path;
			string file = Path.GetFileName(path);
			return files.FirstOrDefault(f => Path.GetFileName(f) == file) ?? path;
		}
	}

	public class AssetBundleRequest : AsyncOperation {
		public Object asset { get; internal set; }
	}
}
