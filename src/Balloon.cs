/*
 * Drives a floating balloon: with its collider enabled it gets an upward push and a random
 * off-center shove at start, and its sprite follows its color type. Listeners hear of presses and
 * of reaching the sky collider. Pop plays a color-tinted pop animation and destroys the object
 * once an animation on its animator completes.
 */
using System;
using UnityEngine;

public class Balloon : MonoBehaviour
{
	const string BALLOON_SKY_COLLIDER_TAG = "BalloonBonusSkyCollider";
	public Action<Balloon> onBalloonPress;
	public Action<Balloon> onBalloonCollided;
	public tk2dSprite BalloonSprite;
	public CircleCollider2D BalloonCollider;
	Rigidbody2D rb;
	public BalloonColorType BalloonColor;
	public tk2dTextMesh scoreText;
	public bool hasBalloonBeenPressed;

	tk2dSpriteAnimator anim;
	bool canCallEvent;

	// Use this for initialization
	void Start ()
	{
		rb = GetComponent<Rigidbody2D> ();
		anim = GetComponent<tk2dSpriteAnimator> ();
		hasBalloonBeenPressed = false;

		if (BalloonCollider.enabled) {
			Vector2 forceToAdd = new Vector2 (0f, 10f);

			// (0, 10) times 1000 gives a single upward force of 10000 at start.
			rb.AddForce (forceToAdd * 1000);
			Vector2 forceFromBreeze = new Vector2 (UnityEngine.Random.Range (0, 10), UnityEngine.Random.Range (0, 10));
			Vector2 forcePosition = new Vector2(UnityEngine.Random.Range(0, gameObject.GetComponent<Renderer>().bounds.size.x), UnityEngine.Random.Range(0, gameObject.GetComponent<Renderer>().bounds.size.y));
	
			// Integer Random.Range excludes its max, so each breeze component is 0 to 9 and the
			// multiplier -4 to 3; times 3 the scale runs from -12 to 9, and 0 gives no shove.
			rb.AddForceAtPosition (forceFromBreeze * 3 * UnityEngine.Random.Range (-4, 4), forcePosition);
		}
	}

	public void SetColorType (BalloonColorType ColorType)
	{
		BalloonColor = ColorType;
		switch (BalloonColor) {
		case BalloonColorType.Blue:
			BalloonSprite.SetSprite ("Balloon-blue");
			break;
		case BalloonColorType.Green:
			BalloonSprite.SetSprite ("Balloon-green");
			break;
		case BalloonColorType.Red:
			BalloonSprite.SetSprite ("Balloon-red");
			break;
		case BalloonColorType.Opaque:
				BalloonSprite.SetSprite("Balloon-opaque");
			break;
		case BalloonColorType.Bonus:
			BalloonSprite.SetSprite ("Balloon-Gold");
			break;
		// Any color without its own case shows the gold sprite, the same as Bonus.
		default:
			BalloonSprite.SetSprite ("Balloon-Gold");
			break;
		}
	}

	public void PressBalloon ()
	{
		// With no listener the press is not recorded, so a press after a listener is set can still
		// fire once.
		if (onBalloonPress != null) {
			if (!hasBalloonBeenPressed) {
				hasBalloonBeenPressed = true;
				onBalloonPress (this);
			}
		}
	}

	public void Pop ()
	{
		
		// Each call adds another handler, and the Opaque case below starts no animation.
		anim.AnimationCompleted += (tk2dSpriteAnimator caller, tk2dSpriteAnimationClip animationCLip) => {
			gameObject.SetActive(false);
			Destroy(gameObject);};

		switch (BalloonColor) {
		case BalloonColorType.Blue:
			anim.Play ("BalloonPop");
			BalloonSprite.color = new Color (23f / 255f, 101f / 255f, 1f);
			break;
		case BalloonColorType.Green:
			anim.Play ("BalloonPop");
			BalloonSprite.color = new Color (0 / 255f, 255f / 255f, 86f / 255f);
			break;
		case BalloonColorType.Red:
			anim.Play ("BalloonPop");
			BalloonSprite.color = new Color (1f, 23f / 255f, 23f / 255f);
			break;
		case BalloonColorType.Opaque:
			break;
		case BalloonColorType.Bonus:
			anim.Play ("BalloonPop");
			BalloonSprite.color = new Color (241 / 255f, 1f, 0 / 255f);
			break;
		default:
			break;
		}
	}

	void OnCollisionEnter2D (Collision2D collision)
	{
		if (collision.gameObject.tag == BALLOON_SKY_COLLIDER_TAG) {
			if (onBalloonCollided != null)
				onBalloonCollided (this);
			gameObject.SetActive (false);
			Destroy (gameObject);
		}
	}


}
