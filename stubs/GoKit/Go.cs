// Stand-in for the GoKit tween library: only what the game calls, written from its callers.
// Go keeps the running tweens and ticks them each frame from a runner object on the engine loop.
using System.Collections.Generic;
using UnityEngine;

public static class Go {
	static readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();
	static GoRunner runner;

	static Go() {
		// EngineLoop.Reset forgets every object: drop the tweens and make a new runner on next use.
		EngineLoop.onQuit += () => { tweens.Clear(); runner = null; };
	}

	public static GoTween to(object target, float duration, GoTweenConfig config) {
		var tween = new GoTween(target, duration, config);
		addTween(tween);
		return tween;
	}

	/// <summary>Registers a tween; one already registered, destroyed or inside a chain or flow is ignored.</summary>
	public static void addTween(AbstractGoTween tween) {
		if (tween == null || tween.state == GoTweenState.Destroyed || tween.parent != null || tweens.Contains(tween)) return;
		tweens.Add(tween);
		if (!runner) {
			var go = new GameObject("Go");
			runner = go.AddComponent<GoRunner>();
		}
	}

	internal static void removeTween(AbstractGoTween tween) { tweens.Remove(tween); }

	/// <summary>Stops every tween on the target, also inside chains and flows, without calling complete handlers.</summary>
	public static void killAllTweensWithTarget(object target) {
		foreach (var t in tweens.ToArray()) t.killWithTarget(target);
	}

	internal static void update(GoRunner caller, float dt) {
		if (caller != runner) return;
		foreach (var t in tweens.ToArray()) {
			if (!tweens.Contains(t)) continue;
			if (t.state == GoTweenState.Running) t.update(dt);
			if (t.state == GoTweenState.Destroyed || (t.state == GoTweenState.Complete && t.autoRemoveOnComplete)) tweens.Remove(t);
		}
	}
}

internal sealed class GoRunner : MonoBehaviour {
	void Update() { Go.update(this, Time.deltaTime); }
}
