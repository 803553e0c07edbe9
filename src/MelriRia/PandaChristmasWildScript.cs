/*
 * Cross-fades the wild symbol from its starting sprite to its finish sprite, then fades in the
 * multiplier and stops the blizzard particles. Awake sets the finish and multiplier alpha to zero
 * so that Start's fades begin from transparent. When the original sprite's fade ends, the
 * multiplier fade starts. When the multiplier fade ends, the particles stop.
 */
using UnityEngine;
using MelriRia;

namespace MelriRia {
	public class PandaChristmasWildScript : MonoBehaviour {
		public GameObject startingSprite;
		public GameObject finishSprite;

		public GameObject multiplierSprite;

		public GameObject blizzardParticle;

		private SpriteRenderer originalSpriteSP;
		private SpriteRenderer finishSpriteSP;
		private SpriteRenderer multiplierSpriteSP;


		void Awake()
		{
			originalSpriteSP = startingSprite.gameObject.GetComponent<SpriteRenderer>();
			finishSpriteSP = finishSprite.GetComponent<SpriteRenderer> ();

			multiplierSpriteSP = multiplierSprite.GetComponent<SpriteRenderer> ();

			finishSpriteSP.color = new Color(finishSpriteSP.color.r, finishSpriteSP.color.g, finishSpriteSP.color.b, 0);

			multiplierSpriteSP.color = new Color(multiplierSpriteSP.color.r, multiplierSpriteSP.color.g,
				multiplierSpriteSP.color.b, 0);



		}

		void Start() {
			finishSprite.gameObject.SetActive(true);

			var fadeOriginalSprite = originalSpriteSP.Fade(1.5f, 0.0f);
			var fadeFinishSprite = finishSpriteSP.Fade(1.0f, 1.0f);



			var fadeMultiplierSprite = multiplierSpriteSP.Fade(0.5f, 1.0f);

			// The multiplier tween is built in advance but only added to Go here, so it begins
			// once the 1.5 s fade-out is done.
			fadeOriginalSprite.setOnCompleteHandler( tween => {
				Go.addTween(fadeMultiplierSprite);
			});

			fadeMultiplierSprite.setOnCompleteHandler( tween => {
				blizzardParticle.GetComponent<ParticleSystem>().Stop();
			});

			Go.addTween(fadeOriginalSprite);
			Go.addTween(fadeFinishSprite);

		}
	}
}
