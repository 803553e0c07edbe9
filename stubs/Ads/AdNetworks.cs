// Stand-in for the third-party ad networks the game's AdManager uses: they are not rebuilt. They have no ads of their
// own: no network interstitial is ever shown, and an in-play ad exists only for an app the game's own promotion data
// names (its name and base64 PNG icon). Its shows and clicks are recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdNetworks {
	public static readonly List<string> inPlayShown = new List<string>();
	public static readonly List<string> inPlayClicked = new List<string>();
	static readonly Dictionary<AndroidJavaObject, string> icons = new Dictionary<AndroidJavaObject, string>();

	/// <summary>The in-play network's Android plug-in: it gives the icon behind an ad's impression uri.</summary>
	public static readonly AndroidJavaObject InPlayPlugin = new AndroidJavaObject(new Dictionary<string, Func<object[], object>> {
		{ "getInPlayIconPNG", args => icons[(AndroidJavaObject)args[0]] }
	});

	/// <summary>Whether a network showed an interstitial at the location: never here.</summary>
	public static bool ShowInterstitial(string location) {
		return false;
	}

	/// <summary>The Android in-play ad for the app.</summary>
	public static AndroidJavaObject InPlayAd(string appName, string iconPng) {
		var impression = new AndroidJavaObject();
		icons[impression] = iconPng;
		return new AndroidJavaObject(new Dictionary<string, Func<object[], object>> {
			{ "getName", args => appName },
			{ "getBackingImprUri", args => impression },
			{ "show", args => { inPlayShown.Add(appName); return null; } },
			{ "click", args => { inPlayClicked.Add(appName); return null; } }
		});
	}
}
