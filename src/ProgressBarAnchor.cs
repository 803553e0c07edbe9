/*
 * Moves this object to the clipped end of a ProgressBar, plus an offset, each time the bar's
 * progress changes. It subscribes in Awake and unsubscribes in OnDestroy. A bar assigned after
 * Awake is never followed.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ProgressBarAnchor : MonoBehaviour {
	public Vector2 offset;

	public ProgressBar progressBar;

	// Use this for initialization
	void Awake () {
		if (progressBar) {
			progressBar.onProgressChange += onProgressBarChanged;
		}
	}

	void OnDestroy () {
		if (progressBar) {
			progressBar.onProgressChange -= onProgressBarChanged;
		}
	}

	public void onProgressBarChanged() {
		if (progressBar != null) {
			// Each axis multiplies the clip size by twice the sprite bounds' max. A width of 0.5
			// with max.x of 1 places the end 1 unit right of the bar.
			Vector3 barSizeTopRight = progressBar.transform.position + new Vector3(progressBar.clippedSprite.ClipRect.width * progressBar.clippedSprite.GetBounds ().max.x * 2f, progressBar.clippedSprite.ClipRect.height * progressBar.clippedSprite.GetBounds ().max.y * 2f, 0);
			// Keeps this object's own z.
			transform.position = new Vector3 (barSizeTopRight.x + offset.x, barSizeTopRight.y + offset.y, transform.position.z);		
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
