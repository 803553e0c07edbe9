/*
 * Plays a one-shot sparkle when the object starts. The glow star fades in to 0.7 alpha, fades back
 * out, and turns -90 degrees on z over one second. The yellow twinkle waits 0.75 s, then flashes
 * in and out.
 */
using UnityEngine;
using MelriRia;

public class AlmostScatterStopAnimation : MonoBehaviour {

	public SpriteRenderer yellowTwinkleRenderer;
	public SpriteRenderer glowStar;

	void Start() {
		glowStar.color = new Color(1, 1, 1, 0);

		var timeline = new GoTweenFlow();
		timeline.insert(0.0f, glowStar.Fade(0.5f, 0.7f));
		timeline.insert(0.5f, glowStar.Fade(0.5f, 0.0f));
		// The rotation is relative (true), so it adds -90 on z to the star's current rotation.
		timeline.insert(0.0f, glowStar.gameObject.transform.localRotationTo (1.0f, new Vector3 (0, 0, -90), true));

		yellowTwinkleRenderer.color = new Color(1, 1, 1, 0);
		var firstTimeLine = new GoTweenChain();
		// Chain steps run one after another: a 0.75 s wait, fade in, a 0.2 s hold, then fade out.
		firstTimeLine.appendDelay (0.75f);
		firstTimeLine.append(yellowTwinkleRenderer.Fade(0.23f, 1.0f));
		firstTimeLine.appendDelay(0.2f);
		firstTimeLine.append(yellowTwinkleRenderer.Fade(0.23f, 0.0f));

		timeline.play ();
		firstTimeLine.play ();
	}
}
