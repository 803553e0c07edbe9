/*
 * Moves the object's local height along a sine wave while its world position changes between
 * frames, and scales the swing by how far it moved that frame. Each time the offset crosses from
 * above the rest height to below it, a footstep clip plays through SoundManager. When the object
 * stands still, the timer resets and the height snaps back to originalY.
 */
using UnityEngine;
using System.Collections;

namespace MelriRia.Bonuses {
	public class HeadBobber : MonoBehaviour
	{
		float timer = 0.0f;
		public float bobbingSpeed = 0.18f;
		public float bobbingAmount = 0.2f;
		public AudioClip footstepClip;
		
		
		float originalY;
		private Vector3 lastPosition;
		private bool moving = false;

		float lastSin = 0;
		
		// Use this for initialization
		void Start () 
		{
			lastPosition = transform.position;
			originalY = transform.localPosition.y;
		}
		
		// Update is called once per frame
		void Update () 
		{
			float sinValue = 0;
			float moveValue = Vector3.Distance(lastPosition,transform.position);
			if(moveValue==0){
				timer=0;
				moving=false;
			}else{
				moving=true;
				// Sine is sampled before timer advances, so the first moving frame has timer 0 and
				// sine 0, which leaves the height at rest and lastSin unchanged.
				sinValue = Mathf.Sin(timer);
				timer = timer+bobbingSpeed;
				if (timer > Mathf.PI * 2)
				{
					timer = timer - (Mathf.PI * 2);
				}
			}
			if(sinValue!=0){
				float bobOffset = sinValue*bobbingAmount;
				float t = moveValue;
				// The distance moved this frame, clamped to 0..1, damps the swing; moving 0.3
				// units in a frame gives 30% of bobbingAmount.
				t=Mathf.Clamp(t,0,1);
				bobOffset = t*bobOffset;
				transform.localPosition = new Vector3(transform.localPosition.x,originalY+bobOffset,transform.localPosition.z);
				if(bobOffset<0 && lastSin>0)
					SoundManager.sharedManager().playEffect(footstepClip);
				lastSin=bobOffset;
			}else{
				transform.localPosition = new Vector3(transform.localPosition.x,originalY,transform.localPosition.z); 
			}
			lastPosition = transform.position;
		}
		
		IEnumerator PlayStepCoroutine(){
			while(true){
				yield return new WaitForSeconds(bobbingSpeed*2);
				if(moving==true)
					SoundManager.sharedManager().playEffect(footstepClip);
			}
		}
	}
}
