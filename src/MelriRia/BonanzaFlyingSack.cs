/*
 * Runs a bonus screen in which a sack flies along a spline until the player presses it.
 * StartMoving starts the flight after a short delay. Pressing the sack stops the flight, shows the
 * won amount and fires a stream of coins toward the position given by
 * informAboutCoinTargetPosition, then closes the screen and reports the amount with true. If the
 * flight ends and the sack was never pressed, the screen closes and reports zero with false. The
 * didEnd flag is shared by the press handler, the start delay and the flight's completion handler,
 * and keeps a press from being followed by the uncaught outcome.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace MelriRia
{
	[RequireComponent(typeof(Screen))]
	public class BonanzaFlyingSack : MonoBehaviour, IFlyingSackScreen
	{
		#region members

		//public 
		public GameObject scoreTextObj;
		private ITextComponent scoreText;
		public GameObject m_SackObject; //holds the sack which flies around
		public GameObject coinPrefab;
		public float sackSpeed = 1000f;
		public AudioClip pressedSound;
		public GameObject particlesObj;
		/// <summary>
		/// Middle control point of the coin spline, not where coins spawn; it is set together with
		/// coinDestination.
		/// </summary>
		private Vector3 coinStart;
		private IParticleSystem particles;
		public GoDummyPath sackPath;
		public GameObject m_instructionsScreen;
			
		// private
		private Vector3 coinDestination;
		private long coinAmount;
		private Screen screen;
		private Animator sackAnimator;
		/// <summary>
		/// Receives the reported amount and whether the sack was caught.
		/// </summary>
		private Action<long, bool> onClosedAction;
		/// <summary>
		/// Set once by the first press and never reset.
		/// </summary>
		private bool didEnd;
		private GoSpline sackSpline; //the path which is flown around
		private tk2dUIItem button;
		private GoTween goTween;

		#endregion
		#region unity

		void Awake ()
		{
			SoundManager.sharedManager().stopSpinSound();
			screen = GetComponent<Screen>();		
			scoreTextObj.SetActive(false);
			didEnd = false;
			coinAmount = 0;

			// The instructions show only on the first run. With no key stored they stay visible
			// and the key is written. Later runs find the stored value and hide them.
			if(PlayerPreferencesWriter.HasKey(Constants.show_instructions_freegame_key))
			{
				if(PlayerPreferencesWriter.GetString(Constants.show_instructions_freegame_key) == Constants.no_instructions_please)
				{
					m_instructionsScreen.SetActive(false);
				}
			}
			else
			{
				PlayerPreferencesWriter.SetString(Constants.show_instructions_freegame_key, Constants.no_instructions_please);
				PlayerPreferencesWriter.Save();
			}
			sackAnimator = m_SackObject.GetComponentInChildren<Animator>();
			this.scoreText = scoreTextObj.GetComponent(typeof(ITextComponent)) as ITextComponent;
			this.particles = particlesObj.GetComponent(typeof(IParticleSystem)) as IParticleSystem;
			button = m_SackObject.GetComponentInChildren<tk2dUIItem>();						
			// Every catch starts from this handler.
			button.OnDown += startEndSequence;
		}
		
		#endregion
		#region private methods
		private void startEndSequence()
		{
			// Presses after the first are ignored once the end sequence has begun.
			if(!didEnd)
			{
				m_instructionsScreen.SetActive(false);
				didEnd = true;
				// goTween is still null if the press comes during the 0.2 s start delay. Otherwise
				// clearing its properties stops it moving the sack further.
				if(goTween != null)
					goTween.clearTweenProperties();
				particles.Stop();
				Vector3 fromPosition = m_SackObject.gameObject.transform.position;
				StartCoroutine(endSequence(fromPosition));			
			}
		}
		
		IEnumerator endSequence(Vector3 position)
		{
			SoundManager.sharedManager().playEffect(pressedSound);
			showWin(coinAmount);
			// The wait lasts until the last coin lands, so the screen closes only after the whole
			// stream has arrived.
			float time = shotCoinsAtBalacne();	
			yield return new WaitForSeconds(time);		
			onClose();
		}
						
		float shotCoinsAtBalacne ()
		{
			int numberOfCoins = 20;
			float durationPerCoin = 0.25f;
			float delayPerCoin = 0.1f;
			StartCoroutine(shootingRoutine(m_SackObject.transform.position, coinStart, coinDestination, durationPerCoin, delayPerCoin, numberOfCoins, coinPrefab));	
			// The last coin starts after numberOfCoins - 1 delays and then flies for its own
			// duration: 19 × 0.1 + 0.25 = 2.15 s.
			return (numberOfCoins -1 ) * delayPerCoin + durationPerCoin;	
		}	
		#endregion
		
		#region IFlyingSackScreen implementation
		public void informAboutCoinTargetPosition (Vector3 targetPosition)
		{
			coinDestination = new Vector3(targetPosition.x, targetPosition.y, m_SackObject.gameObject.transform.position.z);
			// Offsetting the middle point by (-50, 10) bends the coins' path into an arc instead
			// of a straight line.
			coinStart = coinDestination + new Vector3(-50f, 10f, 0f); 
		}
		public void StartMoving ()
		{
			StartCoroutine(startMovingRoutine());		
		}
		IEnumerator startMovingRoutine()
		{
			yield return new WaitForSeconds(0.2f);
			// A sack caught during the delay stays where it was caught.
			if(didEnd)
				yield break;
			// build cool spline path
			var nodes = sackPath.nodes;
			for(int i=0;i<nodes.Count;i++)
			{
				Vector3 pos = nodes[i];
				// Every node is moved onto the sack's z so the flight stays in one depth plane.
				nodes[i] = new Vector3(pos.x, pos.y, m_SackObject.transform.position.z);
			}
			sackSpline = new GoSpline( nodes );
			sackSpline.buildPath();
			
			// setup the tween to follow the curve at sackSpeed
			float time = sackSpline.pathLength / sackSpeed;
			goTween = m_SackObject.transform.FollowPath( time, sackSpline ); 
			goTween.setOnCompleteHandler( (tween) =>
			                            {
				// Only an uncaught sack reports here, with 0 and false.
				if(!didEnd)
					screen.Close(delegate {this.onClosedAction.SafeInvoke(0, false);} );				
			});
			Go.addTween(goTween);
		}
			
		public void setOnClosedAction (Action<long, bool> action)
		{
			onClosedAction = action;
		}
		
		public void setInitialCoinAmount (long coinAmount, int totalBet)
		{
			this.coinAmount = coinAmount;
		}
		#endregion	
		public void onClose()
		{
			screen.Close();
			onClosedAction.SafeInvoke(coinAmount, true);
		}
		
		private void showWin(long amount)
		{
			scoreTextObj.SetActive(true);
			scoreText.text = Constants.CurrencyString.Symbol + amount;
			// The text starts at the sack, offset -3 on z, then rises 100 units over 3 s. It also
			// fades out if it carries a TextMeshPro.
			scoreTextObj.transform.position = m_SackObject.transform.position + new Vector3(0,0,-3);
			
			GoTweenConfig scoreconfig = new GoTweenConfig();
			scoreconfig.setEaseType (GoEaseType.BackOut);
			scoreconfig.addTweenProperty (new PositionTweenProperty (new Vector3 (0, 100, 0), true, true));
			scoreconfig.setEaseType (GoEaseType.QuadInOut);
			float duration = 3f;
			var scoreTween = new GoTween (scoreText.transform, duration, scoreconfig, delegate(AbstractGoTween tween) {
				scoreTextObj.SetActive(false);
			});
			var scoreTextMesh = scoreTextObj.GetComponent<TMPro.TextMeshPro>();
			if(scoreTextMesh != null)
				Go.addTween(scoreTextMesh.Fade(duration, 0));
			Go.addTween (scoreTween);
		}	
			
		
		IEnumerator shootingRoutine(Vector3 from, Vector3 mid, Vector3 to, float durationPerCoin, float delayPerCoin, int numberOfCoins, GameObject coinPrefab)
		{
			// Every coin follows the same spline, from the sack through coinStart to
			// coinDestination.
			List<Vector3> path = new List<Vector3>{from, mid, to};
			GoSpline spline = new GoSpline( path );
			spline.buildPath();
			
			for(int i=0; i<numberOfCoins; i++)
			{
				GameObject coin = Instantiate(coinPrefab);
				// The small z offset places each coin just in front of the sack.
				coin.transform.position = from + new Vector3(0f,0f,-0.001f);
				//tween the coin
				var goTween = coin.transform.FollowPath( durationPerCoin, spline );
				goTween.setOnCompleteHandler( ( a ) => {
					SoundManager.sharedManager().playEffect("ValnoTec_BonusPlayScreen_CoinsHitsPlayerBalance_Stereo");
					Transform trans = (a as GoTween).target as Transform;
					GameObject go = trans.gameObject;
					go.SetActive(false);
					// The coin is hidden at once and destroyed 0.1 s later.
					GameObject.Destroy(go, 0.1f);
				});
				goTween.easeType = GoEaseType.CubicOut;
				Go.addTween(goTween);
				
				// Coins are launched one per delay, so their flights overlap.
				yield return new WaitForSeconds(delayPerCoin);
			}			
		}
	}
		
}
