/*
 * Swaps the BG and BG_Reels child sprites to free-spin art and back. Awake records both starting
 * sprites once, so RestoreBackground returns to them however many times ChangeBackground ran. Both
 * children must exist under these exact names, or Awake throws.
 */
using UnityEngine;

namespace MelriRia {
    public class ThreeDragonsFreeSpinBackgroundChanger : MonoBehaviour, IBackgroundChanger
    {
        public Sprite backgroundImageToPut;
        private Sprite backgroundImageDefault;
        private SpriteRenderer backgroundRenderer;

        public Sprite reelsBackgroundToPut;

        private Sprite reelsBackgroundOriginal;

        private SpriteRenderer reelsBackgroundRenderer;

        void Awake()
        {
            backgroundRenderer = transform.FindChild("BG").GetComponent<SpriteRenderer>();
            backgroundImageDefault = backgroundRenderer.sprite;

            reelsBackgroundRenderer = transform.FindChild("BG_Reels").GetComponent<SpriteRenderer>();
            reelsBackgroundOriginal = reelsBackgroundRenderer.sprite;
        }

        /// <summary>
        /// Either public sprite, if left unassigned, blanks its renderer until RestoreBackground.
        /// </summary>
        public void ChangeBackground()
        {
            backgroundRenderer.sprite = backgroundImageToPut;
            reelsBackgroundRenderer.sprite = reelsBackgroundToPut;
        }

        public void RestoreBackground()
        {
            backgroundRenderer.sprite = backgroundImageDefault;
            reelsBackgroundRenderer.sprite = reelsBackgroundOriginal;
        }
    }

}
