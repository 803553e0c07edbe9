// Stand-in for the GoKit tween library: only what the game calls, written from its callers.
// Tween properties: each reads its start value on the tween's first tick and writes the eased value each tick.
using System;
using System.Linq.Expressions;
using System.Reflection;
using UnityEngine;

public interface IGenericProperty {
	string propertyName { get; }
}

public abstract class AbstractTweenProperty {
	protected GoTween _ownerTween;
	protected bool _isRelative;

	public AbstractTweenProperty(bool isRelative = false) { _isRelative = isRelative; }

	public virtual bool validateTarget(object target) { return true; }
	public abstract void prepareForUse();
	public abstract void tick(float totalElapsedTime);

	internal AbstractTweenProperty copyFor(GoTween owner) {
		var copy = (AbstractTweenProperty)MemberwiseClone();
		copy._ownerTween = owner;
		return copy;
	}

	/// <summary>The eased share of the way (0 at the start, 1 at the end; Back eases overshoot).</summary>
	protected float easedShare(float totalElapsedTime) {
		float d = _ownerTween.duration;
		return GoTweenUtils.ease(_ownerTween.easeType, d <= 0 ? 1 : Mathf.Clamp01(totalElapsedTime / d));
	}

	protected Transform targetTransform { get { return _ownerTween.target as Transform; } }
}

public class PositionTweenProperty : AbstractTweenProperty {
	readonly Vector3 end;
	readonly bool useLocal;
	Vector3 start, diff;

	public PositionTweenProperty(Vector3 endValue, bool isRelative = false, bool useLocalPosition = false) : base(isRelative) {
		end = endValue;
		useLocal = useLocalPosition;
	}

	public override bool validateTarget(object target) { return target is Transform; }
	public override void prepareForUse() {
		start = useLocal ? targetTransform.localPosition : targetTransform.position;
		diff = _isRelative ? end : end - start;
	}
	public override void tick(float totalElapsedTime) {
		var v = start + diff * easedShare(totalElapsedTime);
		if (useLocal) targetTransform.localPosition = v; else targetTransform.position = v;
	}
}

public class ScaleTweenProperty : AbstractTweenProperty {
	readonly Vector3 end;
	Vector3 start, diff;

	public ScaleTweenProperty(Vector3 endValue, bool isRelative = false) : base(isRelative) { end = endValue; }

	public override bool validateTarget(object target) { return target is Transform; }
	public override void prepareForUse() {
		start = targetTransform.localScale;
		diff = _isRelative ? end : end - start;
	}
	public override void tick(float totalElapsedTime) { targetTransform.localScale = start + diff * easedShare(totalElapsedTime); }
}

/// <summary>Turns to the end rotation the short way round each axis (relative: by the given angles).</summary>
public class RotationTweenProperty : AbstractTweenProperty {
	readonly Vector3 end;
	readonly bool useLocal;
	Vector3 start, diff;

	public RotationTweenProperty(Vector3 endValue, bool isRelative = false, bool useLocalRotation = false) : base(isRelative) {
		end = endValue;
		useLocal = useLocalRotation;
	}

	public override bool validateTarget(object target) { return target is Transform; }
	public override void prepareForUse() {
		start = useLocal ? targetTransform.localEulerAngles : targetTransform.eulerAngles;
		diff = _isRelative ? end : new Vector3(shortest(end.x - start.x), shortest(end.y - start.y), shortest(end.z - start.z));
	}
	public override void tick(float totalElapsedTime) {
		var r = Quaternion.Euler(start + diff * easedShare(totalElapsedTime));
		if (useLocal) targetTransform.localRotation = r; else targetTransform.rotation = r;
	}
	static float shortest(float d) { return Mathf.Repeat(d + 180f, 360f) - 180f; }
}

/// <summary>Moves the Euler angles by the full difference, so (0,360,0) from zero is a whole turn.</summary>
public class EulerAnglesTweenProperty : AbstractTweenProperty {
	readonly Vector3 end;
	readonly bool useLocal;
	Vector3 start, diff;

	public EulerAnglesTweenProperty(Vector3 endValue, bool isRelative = false, bool useLocalEulers = false) : base(isRelative) {
		end = endValue;
		useLocal = useLocalEulers;
	}

	public override bool validateTarget(object target) { return target is Transform; }
	public override void prepareForUse() {
		start = useLocal ? targetTransform.localEulerAngles : targetTransform.eulerAngles;
		diff = _isRelative ? end : end - start;
	}
	public override void tick(float totalElapsedTime) {
		var e = start + diff * easedShare(totalElapsedTime);
		if (useLocal) targetTransform.localEulerAngles = e; else targetTransform.eulerAngles = e;
	}
}

/// <summary>Random offsets every frameMod-th tick, shrinking to nothing; ends on the start value.</summary>
public class ShakeTweenProperty : AbstractTweenProperty {
	// Its own generator, so shakes do not change the game's random sequence.
	static readonly System.Random random = new System.Random(1);
	readonly Vector3 magnitude;
	readonly GoShakeType shakeType;
	readonly int frameMod;
	readonly bool useLocal;
	Vector3 start;
	int ticks;

	public ShakeTweenProperty(Vector3 shakeMagnitude, GoShakeType shakeType, int frameMod = 1, bool useLocalProperties = false) {
		magnitude = shakeMagnitude;
		this.shakeType = shakeType;
		this.frameMod = Math.Max(1, frameMod);
		useLocal = useLocalProperties;
	}

	public override bool validateTarget(object target) { return target is Transform; }
	public override void prepareForUse() { start = get(); ticks = 0; }
	public override void tick(float totalElapsedTime) {
		if (totalElapsedTime >= _ownerTween.duration) { set(start); return; }
		if (ticks++ % frameMod != 0) return;
		var amp = magnitude * (1f - Mathf.Clamp01(easedShare(totalElapsedTime)));
		set(start + new Vector3(rnd(amp.x), rnd(amp.y), rnd(amp.z)));
	}

	/// <summary>
	/// Offsets come from the seeded System.Random shared by all shakes, so they repeat the same
	/// sequence each run; GoKit draws its shake offsets from UnityEngine.Random instead.
	/// </summary>
	static float rnd(float a) { return (float)(random.NextDouble() * 2 - 1) * a; }
	Vector3 get() {
		var t = targetTransform;
		if (shakeType == GoShakeType.Position) return useLocal ? t.localPosition : t.position;
		return useLocal ? t.localEulerAngles : t.eulerAngles;
	}
	void set(Vector3 v) {
		var t = targetTransform;
		if (shakeType == GoShakeType.Position) { if (useLocal) t.localPosition = v; else t.position = v; }
		else if (useLocal) t.localEulerAngles = v; else t.eulerAngles = v;
	}
}

/// <summary>Moves a Transform along a GoSpline at even speed (look-at: only None is used).</summary>
public class PositionPathTweenProperty : AbstractTweenProperty {
	readonly GoSpline path;
	readonly bool useLocal;
	Vector3 offset;

	/// <summary>
	/// lookAtType and lookTarget are ignored in this stub, so the Transform is only moved and never
	/// turned; GoKit rotates it toward the look target or the next path point when a look-at type
	/// other than None is given.
	/// </summary>
	public PositionPathTweenProperty(GoSpline path, bool isRelative = false, bool useLocalPosition = false, GoLookAtType lookAtType = GoLookAtType.None, Transform lookTarget = null) : base(isRelative) {
		this.path = path;
		useLocal = useLocalPosition;
	}

	public override bool validateTarget(object target) { return target is Transform; }
	public override void prepareForUse() {
		offset = _isRelative ? (useLocal ? targetTransform.localPosition : targetTransform.position) : Vector3.zero;
	}
	public override void tick(float totalElapsedTime) {
		var v = offset + path.getPointOnPath(easedShare(totalElapsedTime));
		if (useLocal) targetTransform.localPosition = v; else targetTransform.position = v;
	}
}

/// <summary>Base of the properties that reach a field or property of the target by name.</summary>
public abstract class AbstractNamedTweenProperty<T> : AbstractTweenProperty, IGenericProperty {
	readonly T end;
	Action<T> setter;
	Func<T> getter;
	protected T start, diff;

	protected AbstractNamedTweenProperty(string propertyName, T endValue, bool isRelative) : base(isRelative) {
		this.propertyName = propertyName;
		end = endValue;
	}

	public string propertyName { get; private set; }

	public override bool validateTarget(object target) {
		setter = GoTweenUtils.setterForProperty<Action<T>>(target, propertyName);
		getter = GoTweenUtils.getterForProperty<Func<T>>(target, propertyName);
		return setter != null && getter != null;
	}
	public override void prepareForUse() {
		start = getter();
		diff = _isRelative ? end : subtract(end, start);
	}
	public override void tick(float totalElapsedTime) { setter(valueAt(easedShare(totalElapsedTime))); }

	protected abstract T subtract(T a, T b);
	protected abstract T valueAt(float share);
}

public class ColorTweenProperty : AbstractNamedTweenProperty<Color> {
	public ColorTweenProperty(string propertyName, Color endValue, bool isRelative = false) : base(propertyName, endValue, isRelative) { }
	protected override Color subtract(Color a, Color b) { return a - b; }
	protected override Color valueAt(float share) { return start + diff * share; }
}

public class FloatTweenProperty : AbstractNamedTweenProperty<float> {
	public FloatTweenProperty(string propertyName, float endValue, bool isRelative = false) : base(propertyName, endValue, isRelative) { }
	protected override float subtract(float a, float b) { return a - b; }
	protected override float valueAt(float share) { return start + diff * share; }
}

/// <summary>Writes whole numbers, rounded.</summary>
public class IntTweenProperty : AbstractNamedTweenProperty<int> {
	public IntTweenProperty(string propertyName, int endValue, bool isRelative = false) : base(propertyName, endValue, isRelative) { }
	protected override int subtract(int a, int b) { return a - b; }
	protected override int valueAt(float share) { return (int)Math.Round(start + diff * (double)share); }
}

/// <summary>A named colour of a Material (Material.colorTo).</summary>
class MaterialColorTweenProperty : AbstractTweenProperty {
	readonly Color end;
	readonly string colorName;
	Color start, diff;

	public MaterialColorTweenProperty(Color endValue, string colorName) { end = endValue; this.colorName = colorName; }

	public override bool validateTarget(object target) { return target is Material; }
	public override void prepareForUse() {
		start = ((Material)_ownerTween.target).GetColor(colorName);
		diff = end - start;
	}
	public override void tick(float totalElapsedTime) { ((Material)_ownerTween.target).SetColor(colorName, start + diff * easedShare(totalElapsedTime)); }
}

public static class GoTweenUtils {
	/// <summary>A setter delegate (Action&lt;T&gt;) for a public field or property of that type, or null.</summary>
	public static T setterForProperty<T>(object targetObject, string propertyName) where T : class {
		var m = member(targetObject, propertyName, typeof(T).GetGenericArguments()[0], true);
		if (m == null) return null;
		var value = Expression.Parameter(typeof(T).GetGenericArguments()[0]);
		var access = Expression.MakeMemberAccess(Expression.Constant(targetObject, targetObject.GetType()), m);
		return Expression.Lambda<T>(Expression.Assign(access, value), value).Compile();
	}

	/// <summary>A getter delegate (Func&lt;T&gt;) for a public field or property of that type, or null.</summary>
	public static T getterForProperty<T>(object targetObject, string propertyName) where T : class {
		var m = member(targetObject, propertyName, typeof(T).GetGenericArguments()[0], false);
		if (m == null) return null;
		return Expression.Lambda<T>(Expression.MakeMemberAccess(Expression.Constant(targetObject, targetObject.GetType()), m)).Compile();
	}

	static MemberInfo member(object target, string name, Type type, bool write) {
		if (target == null || name == null) return null;
		foreach (var p in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			if (p.Name == name && p.PropertyType == type && (write ? p.GetSetMethod() : p.GetGetMethod()) != null) return p;
		foreach (var f in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			if (f.Name == name && f.FieldType == type && !(write && f.IsInitOnly)) return f;
		return null;
	}

	/// <summary>Standard easing curves on a share t from 0 to 1.</summary>
	internal static float ease(GoEaseType type, float t) {
		const float s = 1.70158f, s2 = s * 1.525f;
		switch (type) {
			case GoEaseType.SineIn: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
			case GoEaseType.SineOut: return Mathf.Sin(t * Mathf.PI / 2f);
			case GoEaseType.SineInOut: return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
			case GoEaseType.QuadInOut: return t < 0.5f ? 2f * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) / 2f;
			case GoEaseType.CubicOut: return 1f - (1f - t) * (1f - t) * (1f - t);
			case GoEaseType.ExpoOut: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
			case GoEaseType.BackIn: return t * t * ((s + 1f) * t - s);
			case GoEaseType.BackOut: { float u = t - 1f; return 1f + u * u * ((s + 1f) * u + s); }
			case GoEaseType.BackInOut:
				if (t < 0.5f) { float u = 2f * t; return u * u * ((s2 + 1f) * u - s2) / 2f; }
				else { float u = 2f * t - 2f; return (u * u * ((s2 + 1f) * u + s2) + 2f) / 2f; }
			case GoEaseType.BounceInOut: return t < 0.5f ? (1f - bounceOut(1f - 2f * t)) / 2f : (1f + bounceOut(2f * t - 1f)) / 2f;
			default: return t;
		}
	}

	static float bounceOut(float t) {
		const float n = 7.5625f, d = 2.75f;
		if (t < 1f / d) return n * t * t;
		if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
		if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
		t -= 2.625f / d; return n * t * t + 0.984375f;
	}
}
