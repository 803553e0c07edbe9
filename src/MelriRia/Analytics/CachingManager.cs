using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MelriRia.Analytics {
	/// <summary>
	/// Promotion images by url, fetched once through WWW and kept for the session. Each callback gets back the
	/// sender its request was made with, so a requester can tell its own results from others'.
	/// </summary>
	public class CachingManager : MonoBehaviour {
		public static CachingManager instance;

		readonly Dictionary<string, Texture2D> images = new Dictionary<string, Texture2D>();

		void Awake() {
			instance = this;
		}

		public bool hasImageInCache(string url) {
			return url != null && images.ContainsKey(url);
		}

		public void LoadImageFromCacheOrWeb(string url, object sender, Action<Texture2D, object> onLoad, Action<object> onFail) {
			Texture2D image;
			if (url != null && images.TryGetValue(url, out image)) {
				onLoad(image, sender);
			} else {
				StartCoroutine(download(url, sender, onLoad, onFail));
			}
		}

		IEnumerator download(string url, object sender, Action<Texture2D, object> onLoad, Action<object> onFail) {
			WWW www = new WWW(url);
			yield return www;
			Texture2D image = new Texture2D(2, 2);
			// Anything but a PNG or JPEG (an error page, say) is a failed load.
			if (www.error != null || !image.LoadImage(www.bytes)) {
				LogManager.sharedManager.LogWarnning("Image " + url + " could not be loaded: " + www.error);
				if (onFail != null) {
					onFail(sender);
				}
				yield break;
			}
			images[url] = image;
			onLoad(image, sender);
		}
	}
}
