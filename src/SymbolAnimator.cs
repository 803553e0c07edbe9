/*
 * Static helpers that run Go tweens on a symbol object for sticky wilds: a full turn about the Y
 * axis, a position shake, and an attached particle effect. Each tween helper first kills every
 * tween already on the object's transform. Starting one effect therefore cancels the other, and
 * StopEffects performs only that kill. The particle object is returned so that the caller can
 * remove it later.
 */
using UnityEngine;
using System;

public class SymbolAnimator : MonoBehaviour
{
	//stiky wild factors
	const float DST_ROTATION = 2; // became large because of width and height
	const float ROTATION_DEG = 360; // for statics
	const float ROTATION_TIME = 0.5f; //actual speed
	
	static Action<AbstractGoTween> stickyWildSymbol_onCompleteHandler;
	static Action<AbstractGoTween> stickyWildSymbolSpin_onCompleteHandler;

	public static void StickyWildEffect(GameObject sym)
	{
		// Killing existing tweens first stops a repeated call from stacking a second rotation on
		// the same transform.
		Go.killAllTweensWithTarget(sym.transform);
		
		GoTweenConfig rotationForward = new GoTweenConfig();
		
		rotationForward.setEaseType (GoEaseType.BounceInOut);
		
		// Turns the object to 360 degrees about Y over ROTATION_TIME, 0.5 s, with a bounce ease.
		EulerAnglesTweenProperty rotateAnim = new EulerAnglesTweenProperty (new Vector3 (0.0f,ROTATION_DEG,0.0f), false, false);
		rotationForward.addTweenProperty (rotateAnim);
		GoTween rotationTween = new GoTween (sym.transform, ROTATION_TIME, rotationForward, delegate(AbstractGoTween tween) {
			//on goTween complete we don't need to do anything
		
		});	
		Go.addTween (rotationTween);
	}

	public static void StickyWildSpinEffect(GameObject sym)
	{
		Go.killAllTweensWithTarget(sym.transform);
		
		GoTweenConfig shakeConfig = new GoTweenConfig();
		
		shakeConfig.setEaseType (GoEaseType.BounceInOut);
		
		// Shakes the position by DST_ROTATION, 2 units, on X and Y with Z held still, over the
		// same 0.5 s.
		ShakeTweenProperty shakeAnim = new ShakeTweenProperty (new Vector3 (DST_ROTATION,DST_ROTATION,0),GoShakeType.Position, 1,false);
		shakeConfig.addTweenProperty (shakeAnim);
		GoTween shakeTween = new GoTween (sym.transform, ROTATION_TIME, shakeConfig, delegate(AbstractGoTween tween) {
			//on goTween complete we don't need to do anything
		});	
		Go.addTween (shakeTween);
	}

	public static GameObject AddStickyWildLightEffect(GameObject sym, string resourceRequestTag){
		GameObject ps = ResourceManager.sharedManager.LoadPrefab ("StickyWildParticleSystemPrefab", resourceRequestTag);
		// Each call adds a new particle object at the symbol's position as its child, and
		// StopEffects does not remove it, so the caller must destroy the returned object.
		GameObject justSymbolIndicationEffect = GameObject.Instantiate (ps);

		justSymbolIndicationEffect.transform.parent = sym.transform;
		justSymbolIndicationEffect.transform.position = sym.transform.position;

		// return the effect to be stopped later
		return justSymbolIndicationEffect;
	}
	
	public static void StopEffects(GameObject sym){
		Go.killAllTweensWithTarget (sym.transform);
	}
}
