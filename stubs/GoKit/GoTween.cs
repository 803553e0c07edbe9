// Stand-in for the GoKit tween library: only what the game calls, written from its callers.
// Tweens, chains and flows; a chain or flow drives its children by its own clock.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GoEaseType { Linear, SineIn, SineOut, SineInOut, QuadInOut, CubicOut, ExpoOut, BackIn, BackOut, BackInOut, BounceInOut }
public enum GoShakeType { Position, Eulers }
public enum GoLookAtType { None }
internal enum GoTweenState { Running, Paused, Complete, Destroyed }

public abstract class AbstractGoTween {
	public float duration { get; protected set; }
	public bool autoRemoveOnComplete = true;
	internal GoTweenState state = GoTweenState.Running;
	internal AbstractGoTween parent;
	internal float elapsed;
	bool began;
	Action<AbstractGoTween> onComplete, onBegin;

	public AbstractGoTween setOnCompleteHandler(Action<AbstractGoTween> handler) { onComplete = handler; return this; }
	public AbstractGoTween setOnBeginHandler(Action<AbstractGoTween> handler) { onBegin = handler; return this; }

	/// <summary>Starts a paused chain or flow; harmless on a running tween.</summary>
	public void play() { if (state == GoTweenState.Paused) state = GoTweenState.Running; }

	/// <summary>Jumps to the end at once and calls the complete handler.</summary>
	public void complete() {
		if (state == GoTweenState.Complete || state == GoTweenState.Destroyed) return;
		state = GoTweenState.Running;
		goTo(duration);
	}

	/// <summary>Stops the tween without calling the complete handler.</summary>
	public void destroy() {
		state = GoTweenState.Destroyed;
		Go.removeTween(this);
	}

	/// <summary>Runs again from the start (no tween here has a delay, so skipDelay changes nothing).</summary>
	public void restart(bool skipDelay = true) {
		reset();
		state = GoTweenState.Running;
		Go.addTween(this);
	}

	internal void update(float dt) { goTo(elapsed + dt); }

	internal void goTo(float time) {
		if (targetGone()) { state = GoTweenState.Destroyed; return; }
		if (!began) {
			began = true;
			if (onBegin != null) onBegin(this);
			if (state != GoTweenState.Running) return;
		}
		elapsed = time >= duration - 0.00001f ? duration : time;
		apply(elapsed);
		if (state == GoTweenState.Running && elapsed >= duration) {
			state = GoTweenState.Complete;
			if (onComplete != null) onComplete(this);
		}
	}

	internal virtual void reset() { elapsed = 0; began = false; }
	internal virtual bool targetGone() { return false; }
	internal abstract void apply(float time);
	internal abstract void killWithTarget(object target);
}

public class GoTween : AbstractGoTween {
	public object target { get; private set; }
	/// <summary>Read by the properties on every tick, so setting it later re-eases them.</summary>
	public GoEaseType easeType { get; set; }
	/// <summary>No caller makes from-tweens.</summary>
	public bool isFrom { get { return false; } }
	readonly List<AbstractTweenProperty> properties = new List<AbstractTweenProperty>();
	bool prepared;

	public GoTween(object target, float duration, GoTweenConfig config, Action<AbstractGoTween> onComplete = null) {
		this.target = target;
		this.duration = duration;
		easeType = config.easeType;
		setOnCompleteHandler(onComplete);
		// A config can be reused for several targets, so each tween gets its own copies.
		foreach (var p in config.properties) {
			var copy = p.copyFor(this);
			if (copy.validateTarget(target)) properties.Add(copy);
		}
	}

	/// <summary>Freezes the target; the tween keeps its timing and still completes.</summary>
	public void clearTweenProperties() { properties.Clear(); }

	internal override void apply(float time) {
		// Start values are read on the first tick, not at creation.
		if (!prepared) {
			prepared = true;
			foreach (var p in properties) p.prepareForUse();
		}
		foreach (var p in properties) p.tick(time);
	}

	internal override void reset() { base.reset(); prepared = false; }
	internal override bool targetGone() { var o = target as UnityEngine.Object; return (object)o != null && !o; }
	internal override void killWithTarget(object t) { if (ReferenceEquals(t, target)) destroy(); }
}

/// <summary>Base of chains and flows: children scheduled at start times, registered paused until play().</summary>
public abstract class AbstractGoTweenCollection : AbstractGoTween {
	readonly List<KeyValuePair<float, AbstractGoTween>> items = new List<KeyValuePair<float, AbstractGoTween>>();

	protected AbstractGoTweenCollection() {
		state = GoTweenState.Paused;
		Go.addTween(this);
	}

	protected void add(float start, AbstractGoTween tween) {
		// Auto-run tweens leave Go's list: from now on this collection drives them.
		Go.removeTween(tween);
		tween.parent = this;
		tween.state = GoTweenState.Running;
		int i = items.Count;
		while (i > 0 && items[i - 1].Key > start) i--;
		items.Insert(i, new KeyValuePair<float, AbstractGoTween>(start, tween));
		duration = Math.Max(duration, start + tween.duration);
	}

	internal override void apply(float time) {
		foreach (var item in items.ToArray()) {
			if (state != GoTweenState.Running) return;
			if (time < item.Key || item.Value.state != GoTweenState.Running) continue;
			item.Value.goTo(time - item.Key);
		}
	}

	internal override void reset() {
		base.reset();
		foreach (var item in items) {
			if (item.Value.state == GoTweenState.Destroyed) continue;
			item.Value.reset();
			item.Value.state = GoTweenState.Running;
		}
	}

	internal override void killWithTarget(object target) {
		foreach (var item in items) item.Value.killWithTarget(target);
	}
}

public class GoTweenChain : AbstractGoTweenCollection {
	public GoTweenChain append(AbstractGoTween tween) { add(duration, tween); return this; }
	public GoTweenChain appendDelay(float delay) { duration += delay; return this; }
}

public class GoTweenFlow : AbstractGoTweenCollection {
	public GoTweenFlow insert(float startTime, AbstractGoTween tween) { add(startTime, tween); return this; }
}

public class GoTweenConfig {
	internal readonly List<AbstractTweenProperty> properties = new List<AbstractTweenProperty>();
	internal GoEaseType easeType = GoEaseType.Linear;

	public GoTweenConfig setEaseType(GoEaseType easeType) { this.easeType = easeType; return this; }
	public GoTweenConfig addTweenProperty(AbstractTweenProperty property) { properties.Add(property); return this; }
	public GoTweenConfig colorProp(string propertyName, Color endValue, bool isRelative = false) { return addTweenProperty(new ColorTweenProperty(propertyName, endValue, isRelative)); }
	public GoTweenConfig scale(Vector3 endValue, bool isRelative = false) { return addTweenProperty(new ScaleTweenProperty(endValue, isRelative)); }
	public GoTweenConfig position(Vector3 endValue, bool isRelative = false) { return addTweenProperty(new PositionTweenProperty(endValue, isRelative)); }
}
