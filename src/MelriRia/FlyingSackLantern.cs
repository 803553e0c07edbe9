/*
 * Drives one lantern that floats across the screen, reports through two callbacks and plays one of
 * two exit animations. A caller calls setPath, then startMovement, and assigns onPressed and
 * onOutOfScreen. A press only passes the lantern to onPressed, which leaves the caller to choose
 * startEndAnimation or startFadeAnimation. Each lantern gets a random size in Awake, and its
 * particles are scaled to match.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace MelriRia
{
	public class FlyingSackLantern : MonoBehaviour {
		
		public ParticleSystem exitParticle;
		public ParticleSystem fire;
		public GameObject lantern;
		public tk2dUIItem button;
		public Action<FlyingSackLantern> onOutOfScreen;
		public Action<FlyingSackLantern> onPressed;
		private Vector3 pathEnd;
		private Vector3 pathStart;
		private SpriteRenderer lanternRenderer;
		/// <summary>
		/// The fade tweens set this property by name. Setting it also resets the sprite's colour to
		/// white.
		/// </summary>
		public float opacity{ 
			set { 
				lanternRenderer.color = new Color(1.0f,1.0f,1.0f,value);
			} 
			get { 
				return lanternRenderer.color.a; 
			} 
		}
		public GameObject scoreObject;
		private ITextComponent scoreObjectText;
	
		void OnDestroy()
		{
			// The tweens on the transform, the lantern's transform and this component are killed so
			// no callback runs on a destroyed object.
			Go.killAllTweensWithTarget(transform);
			Go.killAllTweensWithTarget(lantern.transform);
			Go.killAllTweensWithTarget(this);
			// The callbacks are cleared so the destroyed lantern drops the caller's handlers.
			onOutOfScreen = null;
			onPressed = null;
		}

		public void Awake () {	 
			lanternRenderer = lantern.GetComponent<SpriteRenderer>();
			this.scoreObjectText = scoreObject.GetComponent( typeof(ITextComponent) ) as ITextComponent;
			scoreObject.SetActive(false);
			button.OnClick += OnPressed;
			//randomize size
			float scaling = UnityEngine.Random.Range(0.5f, 1.25f);
			lantern.transform.localScale = new Vector3(scaling, scaling, 1.0f);

			//scale particles
			exitParticle.startSize *= scaling;
			fire.startSize *= scaling;
		}
				
		void OnPressed()
		{			
			// onPressed must be assigned before the first click, since it is invoked directly.
			onPressed(this);
		}
			
		public void setPath(Vector3 startPosition, Vector3 endPosition)
		{		
			// Both ends keep the lantern's current local z, so only x and y change.
			this.pathStart = new Vector3(startPosition.x, startPosition.y, lantern.transform.localPosition.z);
			this.pathEnd = new Vector3(endPosition.x, endPosition.y, lantern.transform.localPosition.z);
			lantern.transform.localPosition = this.pathStart;
		}
		
		public void startMovement (float duration) 
		{
			var config = new GoTweenConfig()
				.addTweenProperty(new PositionTweenProperty(pathEnd, false, true))
					// set EaseType after properties are added
					.setEaseType(GoEaseType.Linear);
			// When the lantern reaches its end it reports itself, and its whole object is
			// destroyed immediately.
			var moveTween = new GoTween( lantern.transform, duration, config, delegate(AbstractGoTween tween){
				onOutOfScreen(this);
				DestroyImmediate(this.gameObject);
			});
			
			Go.addTween(moveTween);
		}
		
		public void startEndAnimation(float duration, Vector3 balanceDestination, GameObject coinPrefab, long score)
		{			
			fire.Stop();
			// Killing the lantern's tweens stops the movement, so that tween's completion
			// callback, which reports and destroys the lantern, no longer runs.
			Go.killAllTweensWithTarget(lantern.transform);
			
			// The shrink takes half the duration plus 5 to 10 percent of it. A duration of 2 s
			// gives 1.1 to 1.2 s.
			GoTween shrinkTween = lantern.transform.scaleTo((duration / 2.0f) + (duration * UnityEngine.Random.Range(0.05f, 0.1f)), 0);
			shrinkTween.easeType = GoEaseType.ExpoOut;
			shrinkTween.setOnCompleteHandler((tween) => 
				                                 {
					// Seven coins are fired here, and they fly straight to the balance kept at the
					// lantern's z.
					StartCoroutine(shootingRoutine(lantern.transform.position, new Vector3(balanceDestination.x, balanceDestination.y, lantern.transform.position.z), 0.5f, 0.1f, 7, coinPrefab));	
					this.onOutOfScreen(this);
			});			
			
			scoreObjectText.text = "+" + Tools.getNumericFormatString(score);	
			scoreObject.transform.position = lantern.transform.position;
			scoreObject.SetActive(true);
			// The score rises 75 units over the full duration.
			scoreObject.transform.localPositionTo(duration, scoreObject.transform.localPosition + new Vector3(0,75,0));			
			
			exitParticle.Play();
		}	
		
		public void startFadeAnimation(long score)
		{		
			fire.Stop();
			Go.killAllTweensWithTarget(lantern.transform);
			
			// Unlike in the end animation, the score here has no plus sign and keeps its own z.
			scoreObjectText.text = "" + Tools.getNumericFormatString(score);
			scoreObject.transform.position = new Vector3(lantern.transform.position.x, lantern.transform.position.y,  scoreObject.transform.position.z);
			scoreObject.SetActive(true);
			
			//show
			var showConfig = new GoTweenConfig()
				.addTweenProperty(new FloatTweenProperty("opacity", 0.4f, false));
			GoTween showTween = new GoTween(this, 0.5f, showConfig, delegate(AbstractGoTween tween){});
			
			//chain
			GoTweenChain chain = new GoTweenChain();
			chain.append(showTween);
			// The chain brings the lantern to 0.4 opacity over 0.5 s, holds for 1 s, then fades it
			// to zero over 2 s, which makes 3.5 s in all.
			chain.appendDelay(1.0f);
			
			//hide
			var hideConfig = new GoTweenConfig()
				.addTweenProperty(new FloatTweenProperty("opacity", 0.0f, false));
			GoTween hideTween = new GoTween(this, 2.0f, hideConfig, delegate(AbstractGoTween tween){});
			chain.append(hideTween);
			// As the fade begins, the score shrinks to zero width and height over 2 s.
			hideTween.setOnBeginHandler( (tween) => { Go.addTween(scoreObject.transform.scaleTo(2.0f, new Vector3(0,0,1)));
			});
			
			chain.play();
		}
				
		IEnumerator shootingRoutine(Vector3 from, Vector3 to, float durationPerCoin, float delayPerCoin, int numberOfCoins, GameObject coinPrefab)
		{						
			for(int i=0; i<numberOfCoins; i++)
			{
				GameObject coin = Instantiate(coinPrefab);
				coin.transform.position = from + new Vector3(0f,0f,-0.001f);
				//tween the coin
				var goTween = coin.transform.positionTo( durationPerCoin, to );
				goTween.setOnCompleteHandler( ( a ) => {
					SoundManager.sharedManager().playEffect("ValnoTec_BonusPlayScreen_CoinsHitsPlayerBalance_Stereo");
					Transform trans = (a as GoTween).target as Transform;
					GameObject go = trans.gameObject;					
					// Each coin is destroyed immediately after its arrival sound.
					DestroyImmediate(go);
				});
				Go.addTween(goTween);
				
				// With seven coins 0.1 s apart and 0.5 s flights, the last one lands 1.1 s after
				// the first is launched.
				yield return new WaitForSeconds(delayPerCoin);
			}			
		}
	}
}
