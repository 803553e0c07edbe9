// Stand-in for 2D Toolkit's sprite animator: only what the game calls, written from its callers.
// No frames are shown: a clip only runs for its duration, and a clip that plays once reports its end.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class tk2dSpriteAnimationClip {
	public enum WrapMode { Loop, Once }

	public string name;
	public float duration = 1f;
	public WrapMode wrapMode = WrapMode.Once;
}

public class tk2dSpriteAnimator : MonoBehaviour {
	public List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
	public bool playAutomatically;
	public event Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	public tk2dSpriteAnimationClip CurrentClip { get; private set; }
	public bool IsPlaying { get; private set; }
	float clipTime;

	void Start() {
		if (playAutomatically) Play();
	}

	/// <summary>Plays the first clip.</summary>
	public void Play() { Play(clips.Count > 0 ? clips[0].name : ""); }

	/// <summary>A name the animator has no clip for gets a new clip with the default duration.</summary>
	public void Play(string name) {
		var clip = clips.Find(c => c.name == name);
		if (clip == null) {
			clip = new tk2dSpriteAnimationClip { name = name };
			clips.Add(clip);
		}
		CurrentClip = clip;
		clipTime = 0;
		IsPlaying = true;
	}

	void Update() {
		if (!IsPlaying) return;
		clipTime += Time.deltaTime;
		if (CurrentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && clipTime >= CurrentClip.duration) {
			IsPlaying = false;
			if (AnimationCompleted != null) AnimationCompleted(this, CurrentClip);
		}
	}
}
