/*
 * Holds a maze room's waypoints and spawn points and decides how its chest opens. SetRoomChest
 * spawns a chest prefab chosen by score tier at the mount point. OpenChest then hands the score to
 * that chest and chains OnChestAnimationEnd to its touch event, or, with no chest spawned, fires
 * the room animator trigger and calls OnChestAnimationEnd one second later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace MelriRia.Bonuses
{
	public class MazeRoom :  MonoBehaviour
	{
		
		public List<Transform> waypointsToChest;
		public List<Transform> WaypointsToLeft;
		public List<Transform> waypointsToRight;
		
		public Animator animator;
		public Transform leftRoomInstantiation;
		public Transform rightRoomInstantiation;
		
		public Action onTouchChest;
		public Action OnChestAnimationEnd;
		public string interactionTrigger;
		public List<GameObject> mazeChests;
		public Transform chestMountPoint;
		MazeChest currentChest;

		// Use this for initialization
		void Start ()
		{
		}

		public void SetRoomChest (int score)
		{
			int indexChestToInstanciate = 0;
			// Tiers: 300 or more picks index 2, 125 to 299 picks 1, lower picks 0; e.g. 200 picks
			// 1.
			if (300 <= score)
				indexChestToInstanciate = 2;
			else if (125 <= score)
				indexChestToInstanciate = 1;

			if (mazeChests.Count > 0) {
				var clone = Instantiate (mazeChests [indexChestToInstanciate]);
				clone.transform.position = chestMountPoint.position;
				clone.transform.rotation = chestMountPoint.rotation;
				clone.transform.parent = chestMountPoint;
			
				currentChest = clone.GetComponent<MazeChest> ();
			}
		}

		protected virtual void onChestTouch ()
		{
			onTouchChest ();

		}

		public void UpdateLookParticleLookAt (Transform transform){
			// GetComponentsInChildren skips inactive children by default, so only active ones are
			// retargeted.
			var lookAtCameras = GetComponentsInChildren<MazeLookAtCamera> ();
			foreach (var item in lookAtCameras) {
				item.lookAt = transform;
			}
		}
		public virtual void OpenChest (int score)
		{


			if (currentChest == null) {

				animator.SetTrigger (interactionTrigger);
				StartCoroutine (waitForAnimationEnd ());
			} else {
				currentChest.Display (score);
				// += combines the handler's value at this moment, so reassigning
				// OnChestAnimationEnd later does not change what the chest calls.
				currentChest.onTouchChest += OnChestAnimationEnd;
			}
		}

		IEnumerator waitForAnimationEnd ()
		{
			yield return new WaitForSeconds (1);
			OnChestAnimationEnd ();
		}

		// Update is called once per frame
		void Update ()
		{
		}
	}
}
