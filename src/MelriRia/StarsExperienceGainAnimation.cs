/*
 * Flies a burst of star prefabs along a curved path from a start point to a target transform, then
 * cleans them up and calls back. The constructor loads the star prefab under a resource tag. Each
 * ShowExperienceGainAnimation call rebuilds the spline toward the target's current position and
 * spawns stars staggered by 0.2 s in one GoTweenFlow. When the flow completes, each star's
 * particles are detached and the star is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace MelriRia
{
    public class StarsExperienceGainAnimation : IExperienceGainAnimation
    {
        private GameObject starPrefab;
        private GoSpline pathSpline;
        private string resourcesTag;

        private Vector3 animationStartPosition;
        private Transform animatioEndPositionTransfrom;


        public StarsExperienceGainAnimation(Vector3 startPosition, Transform endPositionTransform, string resourceRequestTag)
        {

            animatioEndPositionTransfrom = endPositionTransform;
            animationStartPosition = startPosition;

            starPrefab = ResourceManager.sharedManager.LoadPrefab("GUIObjects/ExperienceBar/ExperienceGainStar", resourceRequestTag);
        }


        /// <summary>
        /// Uses three control points: the start, the end, and the midpoint lifted by (150, 200, 0).
        /// For example, a start of (0,0,0) and an end of (400,0,0) give a middle point of (350,
        /// 200, 0).
        /// </summary>
        void constructSplinePath()
        {
            List<Vector3> controlPointsList = new List<Vector3>();
            controlPointsList.Add(this.animationStartPosition);

            Vector3 middlePoint = this.animationStartPosition + ((animatioEndPositionTransfrom.position - this.animationStartPosition) / 2.0f);

            controlPointsList.Add(middlePoint + new Vector3(150.0f, 200.0f, 0.0f));
            controlPointsList.Add(this.animatioEndPositionTransfrom.position);

            pathSpline = new GoSpline(controlPointsList);
            pathSpline.buildPath();
        }

        public void ShowExperienceGainAnimation(float percent, System.Action onEnd)
        {
            constructSplinePath();

            List<ExperienceGainStar> starObjects = new List<ExperienceGainStar>();

            GoTweenFlow flow = new GoTweenFlow();
            float timeInterval = 0.20f;

            // The star count is percent times 100, truncated and clamped to 1..4. For example,
            // 0.025 gives 2, 0.5 gives 4, and 0 or below gives 1.
            int stepCount = (int)(percent* 100.0f);

            int count = Mathf.Clamp(stepCount, 1, 4);
            for (int i = 0; i < count; ++i)
            {
                GameObject starObject = UnityEngine.Object.Instantiate(starPrefab);

                ExperienceGainStar star = starObject.GetComponent<ExperienceGainStar>();

                Color color = star.starSprite.color;
                star.starSprite.color = new Color(color.r, color.g, 
                                                  color.b, 0.0f);

                var fadeIn = star.starSprite.Fade(timeInterval, 1.0f);
                star.starSprite.transform.localScale = Vector3.one;
                var shrinkTween = star.starSprite.transform.scaleTo(1.6f,  Vector3.one * 0.2f);
                var fadeOut = star.starSprite.Fade(timeInterval, 0.0f);

                var spinTween = star.starSprite.transform.localEulerAnglesTo(1.6f, new Vector3(0.0f, 0.0f, 560.0f));

                var move = starObject.transform.FollowPath(1.8f, pathSpline);
                
                // Star i starts at 0.2·i s. It moves for 1.8 s, spins and shrinks to 0.2 scale
                // over 1.6 s, and fades out in the last 0.2 s of the move. With four stars, the
                // flow ends at 2.4 s.
                flow.insert(timeInterval * i, spinTween);
                flow.insert(timeInterval * i, move);
                flow.insert(timeInterval * i, fadeIn);
                flow.insert(timeInterval * i, shrinkTween);

                flow.insert((timeInterval * i) + 1.6f, fadeOut);

                starObjects.Add(star);
            }

            flow.setOnCompleteHandler((tween) => {

                foreach(var star in starObjects) {

                    // Unparenting keeps the particle system alive after the star is destroyed.
                    // Stop halts emission and lets the existing particles finish rather than
                    // vanish.
                    star.particleSystem.transform.parent = null;
                    star.particleSystem.Stop();
                    star.particleSystem.gameObject.AddComponent<CFX_AutoDestructShuriken>();
                    UnityEngine.Object.Destroy(star.gameObject);
                }

                starObjects.Clear();

                if (null != onEnd) {
                    onEnd();
                }

            });
            flow.play();
        }

    }
}
