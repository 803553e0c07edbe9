/*
 * Opens the maze's end door the first time the tracked camera comes within 13 units: it plays the
 * door clip, triggers the animator and switches on the flare. setTransformForFlare has pointed
 * that flare at the same camera and switched it off beforehand.
 */
using UnityEngine;

namespace MelriRia.Bonuses
{
	public class MazeEnd : MonoBehaviour
	{
		public FlareIntensifier flareIntensifier;
		public Animator DoorAnimator;
		Transform transformForFlare;
		
		public AudioClip doorClip;
		
		/// <summary>
		/// Keeps the door from opening more than once.
		/// </summary>
		bool opened = false;
		
		public void setTransformForFlare(Transform transform){
			transformForFlare = transform;
			flareIntensifier.intensifyFor = transform;
			flareIntensifier.gameObject.SetActive(false);
		}
		
		// Update is called once per frame
		void Update () {
			// Needs setTransformForFlare called first, which Maze3D does right after spawning this
			// object.
			float distanceFromCamera = Vector3.Distance(transformForFlare.position,transform.position);
			if(distanceFromCamera<13){
				if(opened==false){
					opened=true;
					SoundManager.sharedManager().playEffect(doorClip);
					DoorAnimator.SetTrigger("Open");
					flareIntensifier.gameObject.SetActive(true);
				}
			}
		}
	}
}
