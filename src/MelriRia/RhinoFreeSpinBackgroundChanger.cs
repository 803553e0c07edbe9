/*
 * Swaps a machine's art between normal and free-spin sprites on six renderers: the BG and BG_Reels
 * children, both dashboards, and the left and right ways signs. Awake records each renderer's
 * starting sprite once. ChangeBackground puts in the inspector-assigned sprites and
 * RestoreBackground puts back the recorded ones, so the two can alternate any number of times.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

namespace MelriRia
{
    public class RhinoFreeSpinBackgroundChanger : MonoBehaviour, IBackgroundChanger
    {
        public Sprite backgroundImageToPut;

        private Sprite backgroundImageDefault;

        private SpriteRenderer backgroundRenderer;


        public SpriteRenderer leftWaysSign;
        public SpriteRenderer rightWaysSign;

        public Sprite leftWaysSprite;
        public Sprite rightWaysSprite;

        private Sprite leftWaysDefaultSprite;
        private Sprite rightWaysDefaultSprite;



        public SpriteRenderer upperDashboard;
        public Sprite upperDashBoardSprite;

        private Sprite upperDashBoardDefault;


        public SpriteRenderer bottomDashboard;
        public Sprite bottomDashboardSprite;

        private Sprite bottomDaskboardDefaultSprite;


        public Sprite reelsBackgroundToPut;
        private Sprite reelsBackgroundOriginal;
        private SpriteRenderer reelsBackgroundRenderer;


        /// <summary>
        /// Needs children named exactly BG and BG_Reels that carry SpriteRenderers; otherwise
        /// FindChild returns null and the GetComponent call throws. The defaults must be read here,
        /// before any ChangeBackground, or the free-spin sprites would be recorded as defaults.
        /// </summary>
        void Awake()
        {
            backgroundRenderer = transform.FindChild("BG").GetComponent<SpriteRenderer>();
            backgroundImageDefault = backgroundRenderer.sprite;

            reelsBackgroundRenderer = transform.FindChild("BG_Reels").GetComponent<SpriteRenderer>();
            reelsBackgroundOriginal = reelsBackgroundRenderer.sprite;

            bottomDaskboardDefaultSprite = bottomDashboard.sprite;
            upperDashBoardDefault = upperDashboard.sprite;

            leftWaysDefaultSprite = leftWaysSign.sprite;
            rightWaysDefaultSprite = rightWaysSign.sprite;
        }

        /// <summary>
        /// An unassigned public sprite leaves its renderer showing nothing until RestoreBackground.
        /// </summary>
        public void ChangeBackground()
        {
            backgroundRenderer.sprite = backgroundImageToPut;
            reelsBackgroundRenderer.sprite = reelsBackgroundToPut;

            upperDashboard.sprite = upperDashBoardSprite;
            bottomDashboard.sprite = bottomDashboardSprite;

            leftWaysSign.sprite = leftWaysSprite;
            rightWaysSign.sprite = rightWaysSprite;
        }

        public void RestoreBackground()
        {
            backgroundRenderer.sprite = backgroundImageDefault;
            reelsBackgroundRenderer.sprite = reelsBackgroundOriginal;

            upperDashboard.sprite = upperDashBoardDefault;
            bottomDashboard.sprite = bottomDaskboardDefaultSprite;

            leftWaysSign.sprite = leftWaysDefaultSprite;
            rightWaysSign.sprite = rightWaysDefaultSprite;
        }
    }
}
