/*
 * Swaps the sprites of child renderers named background, SlotMachine and the two line indicators
 * to replacement sprites set in the Inspector, then puts the original sprites back. Awake finds
 * the renderers and stores the sprites they start with, so it must run before ChangeBackground or
 * RestoreBackground.
 */
using UnityEngine;

namespace MelriRia
{
	/// <summary>
	/// Change free spin background
	/// </summary>
	public class LuckyLeprechaunFreeSpinBackgroundChanger:MonoBehaviour,IBackgroundChanger
	{
		public Sprite backgroundImageToPut;
		private Sprite backgroundImage;
		private SpriteRenderer backgroundImageSpriteRenderer;
		public Sprite reelsBackgroundToPut;
		private Sprite reelsBackgroundImage;
		private SpriteRenderer reelsBackgroundSpriteRenderer;
		public Sprite lineIndicatorToPut;
		private Sprite lineIndicatorSprite;

		private SpriteRenderer leftLineIndicator;
		private SpriteRenderer rightLineIndicator;

		private void Awake ()
		{
			// A missing child makes FindChild return null, and GetComponent then throws.
			backgroundImageSpriteRenderer = transform.FindChild ("background").GetComponent<SpriteRenderer> ();
			backgroundImage = backgroundImageSpriteRenderer.sprite;

			reelsBackgroundSpriteRenderer = transform.FindChild ("SlotMachine").GetComponent<SpriteRenderer> ();
			reelsBackgroundImage = reelsBackgroundSpriteRenderer.sprite;

			leftLineIndicator = transform.FindChild("LineIndicatorLeft").GetComponent<SpriteRenderer>();
			rightLineIndicator = transform.FindChild("LineIndicatorRight").GetComponent<SpriteRenderer>();
			// Only the left indicator's sprite is stored, so restoring gives both indicators that
			// sprite.
			lineIndicatorSprite = leftLineIndicator.sprite;
		}

		public void ChangeBackground ()
		{
			backgroundImageSpriteRenderer.sprite = backgroundImageToPut;
			reelsBackgroundSpriteRenderer.sprite = reelsBackgroundToPut;
			leftLineIndicator.sprite = lineIndicatorToPut;
			rightLineIndicator.sprite = lineIndicatorToPut;
		}

		public void RestoreBackground ()
		{
			// Restores the sprites captured in Awake, so calling this without ChangeBackground
			// leaves the sprites as they were.
			backgroundImageSpriteRenderer.sprite = backgroundImage;
			reelsBackgroundSpriteRenderer.sprite = reelsBackgroundImage;
			leftLineIndicator.sprite = lineIndicatorSprite;
			rightLineIndicator.sprite = lineIndicatorSprite;
		}
	}
}
