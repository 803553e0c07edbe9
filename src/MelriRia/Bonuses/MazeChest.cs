/*
 * Plays a chest opening. Display stores the score, plays the open sound and a win sound whose
 * playback speed grows with the score, then fires the animator trigger. OnAnimationEnd hides the
 * moving parts, bursts the poof particles, invokes onTouchChest and shows the win text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace MelriRia.Bonuses
{
	public class MazeChest : MonoBehaviour
	{
		public Action onTouchChest;
		
		public ParticleSystem poofEmitter;
		public List<GameObject> movingObjects;
		
		//ANIMATION STUFF
		Animator anim;
		public string chestTrigger;
		
		
		//TEXT SETUP
		public tk2dTextMesh winText;
		
		
		//SOUND STUFF
		public AudioClip chestOpenClip;
		public AudioClip winClip;
		
		AudioSource  winSource;
		
		// Use this for initialization
		void Start () {
			anim = GetComponent<Animator>();
		}
		
		// Update is called once per frame
		void Update () {
			
		}
		
		/// <summary>
		/// Stops the win sound if the chest is disabled while it is still tracked.
		/// </summary>
		void OnDisable(){
			if(winSource!=null)
				SoundManager.sharedManager().StopEffect(winSource);
		}
		
		int score;
		
		public void Display(int score){
			this.score = score;
			SoundManager.sharedManager().playEffect(chestOpenClip);
			
			float minSpeed = 0.9f;
			float maxSpeed = 1.1f;
			
			// Speed rises linearly with score: 0.9 at 0, 1.0 at 300 and 1.1 at 600; larger scores
			// go above 1.1.
			float speed = (minSpeed+(score/600f)*((maxSpeed-minSpeed)));
			
			winSource = SoundManager.sharedManager().playEffectFromClip(winClip,speed);
			
			anim.SetTrigger(chestTrigger);
		}
		
		void OnAnimationEnd(){
			foreach(GameObject go in movingObjects){
				go.SetActive(false);
			}
			poofEmitter.Play();
			
			onTouchChest();
			
			winText.text = "YOU WON "+score;
			winText.gameObject.SetActive(true);
		}
	}
}
