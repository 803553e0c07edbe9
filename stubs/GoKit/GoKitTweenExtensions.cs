// Stand-in for the GoKit tween library: only what the game calls, written from its callers.
// Shortcuts that build a one-property tween and start it at once (Go.to).
using UnityEngine;

public static class GoKitTweenExtensions {
	public static GoTween shake(this Transform self, float duration, Vector3 shakeMagnitude, GoShakeType shakeType = GoShakeType.Position, int frameMod = 1, bool useLocalProperties = false) {
		return run(self, duration, new ShakeTweenProperty(shakeMagnitude, shakeType, frameMod, useLocalProperties));
	}

	public static GoTween positionTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false) {
		return run(self, duration, new PositionTweenProperty(endValue, isRelative, false));
	}

	public static GoTween localPositionTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false) {
		return run(self, duration, new PositionTweenProperty(endValue, isRelative, true));
	}

	public static GoTween localRotationTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false) {
		return run(self, duration, new RotationTweenProperty(endValue, isRelative, true));
	}

	public static GoTween eulerAnglesTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false) {
		return run(self, duration, new EulerAnglesTweenProperty(endValue, isRelative, false));
	}

	public static GoTween localEulerAnglesTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false) {
		return run(self, duration, new EulerAnglesTweenProperty(endValue, isRelative, true));
	}

	public static GoTween scaleTo(this Transform self, float duration, float endValue, bool isRelative = false) {
		return scaleTo(self, duration, new Vector3(endValue, endValue, endValue), isRelative);
	}

	public static GoTween scaleTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false) {
		return run(self, duration, new ScaleTweenProperty(endValue, isRelative));
	}

	public static GoTween colorTo(this Material self, float duration, Color endValue, string colorName) {
		return run(self, duration, new MaterialColorTweenProperty(endValue, colorName));
	}

	static GoTween run(object target, float duration, AbstractTweenProperty property) {
		return Go.to(target, duration, new GoTweenConfig().addTweenProperty(property));
	}
}
