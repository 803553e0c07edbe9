/*
 * Shows one progressive jackpot: its amount text, a qualified indicator, and a banner that slides
 * down, holds and slides back. SetJackpotQualifiedStatus plays the banner only when the qualified
 * state changes. A click on the child tk2dUIItem replays it unless one is already playing.
 * isAnimationRunning and goTweenChain are shared by both paths, so a restart first hides the
 * banners and completes the running chain.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

namespace MelriRia
{
		public class ProgressiveJackpItem : MonoBehaviour
		{
				public GameObject indecation;
				public GameObject unqualified;
				public GameObject amountGameObject;

				public eJackpotType m_JackpotType;

				public GameObject unqualifiedBanner;
				public GameObject qualifiedBanner;

				private ITextComponent amountComponent;

				/// <summary>
				/// Starts false. A first call with false therefore shows the unqualified indicator
				/// without animating, while a first call with true animates.
				/// </summary>
				private bool bannerIsQualified;
				private bool isAnimationRunning;
				private tk2dUIItem jackpotCollider;

				private float floatingTextSteep = 55.0f;
				private GoEaseType textEase = GoEaseType.SineOut;
				private GoTweenChain goTweenChain;


				public eJackpotType JackpotType {
						get { return m_JackpotType; }
				}




				private void Awake()
				{
						unqualifiedBanner.SetActive(false);
						qualifiedBanner.SetActive(false);
            
						amountComponent = (ITextComponent)amountGameObject.GetComponent(typeof(ITextComponent));
						jackpotCollider = GetComponentInChildren<tk2dUIItem>();
						jackpotCollider.OnClick += OnBannerClicked;
				}        


				public void SetJackpotQualifiedStatus(bool status)
				{
						if (bannerIsQualified != status) {
								bannerIsQualified = status;
								bannerAnimation();
						}
            
            
						// The indicators are set on every call, even when the state did not
						// change.
						indecation.SetActive(status);
						unqualified.SetActive(!status);
				}

				public void SetJackpotAmount(long amonut)
				{
						amountComponent.text = amonut.ToString();
				}

				#region Possitive test nodes

				private void OnBannerClicked()
				{
						if (!isAnimationRunning)
								bannerAnimation();

				}

				/// <summary>
				/// Timing example: a 0.5 s slide to y = -55 (floatingTextSteep), a 4 s hold, a 0.5
				/// s slide back to y = 0, and then the banner hides; five seconds in all.
				/// </summary>
				private void bannerAnimation()
				{
						if (isAnimationRunning) {
								qualifiedBanner.SetActive (false);
								unqualifiedBanner.SetActive (false);
								goTweenChain.complete ();
						}

						isAnimationRunning = true;

						GameObject banner = null;

						if (bannerIsQualified) {
								if (qualifiedBanner != null) {
					  		banner = qualifiedBanner;
								} else
					  		return;
						} else if (unqualifiedBanner != null) {
								banner = unqualifiedBanner;
						} else
								return;
            
            
						banner.SetActive(true);
						// Resets x and y to 0 and keeps z, so each run starts from the same place
						// even if an earlier chain was cut off mid-slide.
						banner.transform.localPosition = new Vector3(0, 0, banner.transform.localPosition.z);

						goTweenChain = new GoTweenChain();

						Vector3 target = banner.transform.localPosition - new Vector3(0.0f, floatingTextSteep, 0.0f);
						var slideDownTween = GoKitTweenExtensions.localPositionTo(banner.transform, 0.5f, target, false);
						slideDownTween.easeType = textEase;
						goTweenChain.append(slideDownTween);

						goTweenChain.appendDelay(4.0f);

						// Back to the reset position, where the banner still is while the chain is built.
						target = banner.transform.localPosition;
						var slideBackTween = GoKitTweenExtensions.localPositionTo(banner.transform, 0.5f, target, false);
						slideBackTween.easeType = textEase;
						goTweenChain.append(slideBackTween);
            
						goTweenChain.setOnCompleteHandler((tween) => {
								isAnimationRunning = false;
								banner.SetActive (false);
						});
            
						goTweenChain.play();

				}
				#endregion

		}
}
