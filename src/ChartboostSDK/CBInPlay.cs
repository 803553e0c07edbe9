/*
 * Wraps an Android in-play ad: the constructor reads the ad's name and a Base64 PNG icon from the
 * plugin, and show and click pass straight through to the Java ad object.
 */
using UnityEngine;

namespace ChartboostSDK {
public class CBInPlay {
	public Texture2D appIcon;
	public string appName;
	
	System.IntPtr mUnmanagedData;
	AndroidJavaObject inPlayAd;
	
	public CBInPlay(AndroidJavaObject inPlayAd, AndroidJavaObject plugin){
		this.inPlayAd = inPlayAd;
		appName = inPlayAd.Call<string>("getName");
	    string encodedImage = plugin.Call<string>("getInPlayIconPNG", inPlayAd.Call<AndroidJavaObject>("getBackingImprUri"));
		// The 4x4 size is only a placeholder; LoadImage replaces it with the decoded PNG's size.
		appIcon = new Texture2D(4, 4);
		appIcon.LoadImage(System.Convert.FromBase64String(encodedImage));
	}
	
	public void show() {
		inPlayAd.Call("show");
	}
	
	public void click() {
	    inPlayAd.Call("click");
	}
		
	~CBInPlay() {
	}
}
} // End of namespace declaration
