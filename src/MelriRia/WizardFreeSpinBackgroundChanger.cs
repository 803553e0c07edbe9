/*
 * Swaps the BG and BG_Reels child sprites for free spins, and adds a three-second shake of this
 * object and a lightning effect on the way in. Awake records the starting sprites once.
 * RestoreBackground turns the lightning off and puts those recorded sprites back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MelriRia
{
    public class WizardFreeSpinBackgroundChanger : MonoBehaviour, IBackgroundChanger
    {
        public Sprite backgroundImageToPut;
        private Sprite backgroundImageDefault;
        private SpriteRenderer backgroundRenderer;

        public Sprite reelsBackgroundToPut;

        private Sprite reelsBackgroundOriginal;

        private SpriteRenderer reelsBackgroundRenderer;

        public GameObject menuToHideOnTransition;
        
        public GameObject lightningEffectObject;



        void Awake()
        {
            backgroundRenderer = transform.FindChild("BG").GetComponent<SpriteRenderer>();
            backgroundImageDefault = backgroundRenderer.sprite;

            reelsBackgroundRenderer = transform.FindChild("BG_Reels").GetComponent<SpriteRenderer>();
            reelsBackgroundOriginal = reelsBackgroundRenderer.sprite;
        }

        public void ChangeBackground()
        {
            backgroundRenderer.sprite = backgroundImageToPut;
            reelsBackgroundRenderer.sprite = reelsBackgroundToPut;

            float transitionDuration = 3.0f;

            // Shakes this object's own transform, with a strength of 10 on x and y, for
            // transitionDuration (3 s).
            GoTween shakeTween = transform.shake(transitionDuration, new Vector3(10.0f, 10.0f, 0.0f));

            // The lightning stays on until RestoreBackground.
            lightningEffectObject.SetActive(true);
            shakeTween.play();

            StartCoroutine(getMenuBackAfterTransition());
        }
        
        public void RestoreBackground()
        {
            lightningEffectObject.SetActive(false);
            backgroundRenderer.sprite = backgroundImageDefault;
            reelsBackgroundRenderer.sprite = reelsBackgroundOriginal;
        }

        IEnumerator getMenuBackAfterTransition()
        {
            yield return new WaitForSeconds(3.0f);
        }
    }
}
