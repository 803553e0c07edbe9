/*
 * Shows a fraction by clipping a tk2d sprite. Setting progress resizes the clip rectangle along
 * the chosen axis and then raises onProgressChange. It runs in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ProgressBar : MonoBehaviour {

	public tk2dClippedSprite clippedSprite;

	private float _progress;
	public Orientation orientation;

	public event System.Action onProgressChange;

	public float progress {
		get {
			return _progress;
		}
		set {
			// The value is not clamped. A horizontal value of 0.25 gives Rect(0,0,0.25,1), keeping
			// a quarter of the width.
			this._progress = value;
			
			Rect newRect;
			if(orientation == Orientation.HORIZONTAL)
				newRect = new Rect(0,0,this._progress,1);
			else
				newRect = new Rect(0,0,1,this._progress);
			
			clippedSprite.ClipRect = newRect;
			
			if(onProgressChange != null)
				onProgressChange();
		}
	}
}
