/*
 * Runs a bonus maze walkthrough with the camera. Display asks a results generator to split the win
 * into one chest value per room, then opens the starting door and walks the camera to the first
 * chest. Each Move drops the current value and spawns the next room (the prize room or the maze
 * end) on the chosen side, then walks the camera along the joined waypoints. FollowWayPoints and
 * goToNextWayPoint chain one GoKit tween per waypoint and call the stored onMoveEnd when the list
 * runs out. isMovingBlocked keeps chests shut until the camera arrives at one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace MelriRia.Bonuses {
	public class Maze3D : MonoBehaviour
	{
		public Transform mazeCamera;
		public MazeRoom mazeRoom;
		public List<MazeRoom> mazeRoomList;
		
		/// <summary>
		/// Chest values in room order; index 0 belongs to the current room, and Move removes it
		/// before building the next room.
		/// </summary>
		List<int> possibleRooms  = new List<int>();
		/// <summary>
		/// Display only builds rooms when the win is a multiple of this: the machine's lowest bonus denomination,
		/// which Maze3DScreen sets.
		/// </summary>
		public int wonChest = 25;
		
		/// <summary>
		/// State of the current camera walk; each FollowWayPoints call replaces all three.
		/// </summary>
		int currentWayPointIndex;
		List<Transform> wayPoints;
		Action onMoveEnd;
		
		public float movementSpeed = 5;
		
		public GameObject mazeRoomObject;
		public GameObject mazeEndObject;
		public GameObject mazePrizeRoomObject;
		
		public Animator startingDoorAnimator;
		
		// Use this for initialization
		void Start () {
			setMazeRoom(mazeRoom);
		}
		
		public Action OnRoomInteractionEnd;
		
		/// <summary>
		/// Wires the room's chest callbacks to this maze, aims its particles at the camera and
		/// gives its chest the value at possibleRooms[0]. The Start call relies on Display having
		/// filled the list, which StartBonus does in the frame of instantiation, before Start runs.
		/// </summary>
		void setMazeRoom(MazeRoom mazeRoom)
		{
			mazeRoom.OnChestAnimationEnd+= onChestAnimationEnd;
			mazeRoom.onTouchChest+= onTouchChest;
			mazeRoom.UpdateLookParticleLookAt(mazeCamera);
			mazeRoom.SetRoomChest(possibleRooms[0]);
		}
		
		/// <summary>
		/// Reads the current mazeRoom, so it must run before mazeRoom is switched to the new
		/// object; the object takes that room's rotation, turned 45 degrees toward the chosen side.
		/// </summary>
		void linkMazeObject(bool isLeft, GameObject ObjectToLink){
			ObjectToLink.transform.rotation=mazeRoom.transform.rotation;
			ObjectToLink.transform.parent = transform;
			if(isLeft){
				ObjectToLink.transform.Rotate(0,-45,0);
				ObjectToLink.transform.position = mazeRoom.leftRoomInstantiation.position;
			}else{
				ObjectToLink.transform.Rotate(0,45,0);
				ObjectToLink.transform.position = mazeRoom.rightRoomInstantiation.position;
			}
		}
		
		/// <summary>
		/// With a prize room, waits 3 seconds before reporting the end; otherwise reports it at
		/// once.
		/// </summary>
		void endAnimation(){
			if(prizeRoomWon==true){
				StartCoroutine(WaitForEnd());
			}else{
				onDisplayEnd();
			}
		}
		
		IEnumerator WaitForEnd(){
			yield return new WaitForSeconds(3);
			onDisplayEnd();
		}
		
		/// <summary>
		/// Example with four values [a,b,c,d] and prizeRoomWon set: the first Move leaves [b,c,d]
		/// and builds a room for b, the second leaves [c,d], and the third leaves [d] and builds
		/// the prize room. When a Move finds no values left, it spawns the maze end and walks out.
		/// </summary>
		public void Move(bool isLeft){
			
			
			if(possibleRooms.Count!=0)
				possibleRooms.RemoveAt(0);
			if(isLeft){
				if(possibleRooms.Count!=0){
					
					// A new list is built so that appending the next room's chest waypoints leaves
					// the old room's own list unchanged.
					List<Transform> wayPoints= new List<Transform>();
					wayPoints.AddRange(mazeRoom.WaypointsToLeft);
					GameObject roomPrefab = mazeRoomObject;
					
					
					if(possibleRooms.Count==1 && prizeRoomWon==true){
						roomPrefab = mazePrizeRoomObject;
					}
					
					GameObject room = Instantiate(roomPrefab);
					linkMazeObject(true,room);
					
					
					mazeRoom = room.GetComponent<MazeRoom>();
					setMazeRoom(mazeRoom);
					wayPoints.AddRange(mazeRoom.waypointsToChest);
					// On arrival, chest touches are allowed again; in the prize room the chest
					// opens without waiting for a touch.
					FollowWayPoints(wayPoints,delegate{
						isMovingBlocked = false;
						if(possibleRooms.Count==1){
							if(prizeRoomWon==true){
								onTouchChest();
							}
						}
					});
				}else{
					// Out of values, the camera walks out of the current room while the maze end
					// is spawned beside it; reaching the last waypoint ends the display.
					FollowWayPoints(mazeRoom.WaypointsToLeft,delegate{
						endAnimation();
					});
					GameObject mazeEnd = Instantiate(mazeEndObject);
					linkMazeObject(true,mazeEnd);
					MazeEnd script = mazeEnd.GetComponent<MazeEnd>();
					script.setTransformForFlare(mazeCamera);
				}
			}else{
				
				// Mirrors the left branch with the right-side waypoints, spawn point and rotation.
				if(possibleRooms.Count!=0){
					
					
					List<Transform> wayPoints = new List<Transform>();
					wayPoints.AddRange(mazeRoom.waypointsToRight);
					GameObject roomPrefab = mazeRoomObject;
					if(possibleRooms.Count==1 && prizeRoomWon==true){
						roomPrefab = mazePrizeRoomObject;
					}
					
					GameObject room = Instantiate(roomPrefab);
					linkMazeObject(false,room);
					
					mazeRoom = room.GetComponent<MazeRoom>();
					setMazeRoom(mazeRoom);
					wayPoints.AddRange(mazeRoom.waypointsToChest);
					FollowWayPoints(wayPoints,delegate{
						isMovingBlocked = false;
						if(possibleRooms.Count==1){
							if(prizeRoomWon==true){
								onTouchChest();
							}
						}
					});
				}else{
					FollowWayPoints(mazeRoom.waypointsToRight,delegate{
						endAnimation();
					});
					GameObject mazeEnd = Instantiate(mazeEndObject);
					linkMazeObject(false,mazeEnd);
					MazeEnd script = mazeEnd.GetComponent<MazeEnd>();
					script.setTransformForFlare(mazeCamera);
				}
			}
		}
		
		/// <summary>
		/// Runs after a room's chest animation. In the prize room, with its single remaining value,
		/// the camera leaves through the left waypoints and the display ends without arrows being
		/// offered. Otherwise OnRoomInteractionEnd hands control back to the screen.
		/// </summary>
		void onChestAnimationEnd(){
			if(prizeRoomWon==true){
				if(possibleRooms.Count==1){
					FollowWayPoints(mazeRoom.WaypointsToLeft,delegate{
						endAnimation();
					});
					return;
				}
			}
			OnRoomInteractionEnd();
		}
		
		/// <summary>
		/// Opens the chest at most once per arrival: the arrival callback clears the flag and this
		/// sets it again, so repeated touches do nothing.
		/// </summary>
		public void onTouchChest(){
			if(isMovingBlocked==false){
				isMovingBlocked = true;
				mazeRoom.OpenChest(possibleRooms[0]);
			}
		}
		
		/// <summary>
		/// First walk into the starting room; reaching its chest allows touches.
		/// </summary>
		void ProcessRoom(){
			FollowWayPoints(mazeRoom.waypointsToChest,delegate{
				isMovingBlocked = false;
			});
		}
		
		public AudioClip openDoorClip;
		public AudioClip backgroundMusicClip;
		Action onDisplayEnd;
		
		/// <summary>
		/// Stores onEnd so that endAnimation can report the finish, then fills possibleRooms with
		/// the generated values before the opening sequence starts.
		/// </summary>
		public void Display(int winAmount, Action onEnd){
			
			SoundManager.sharedManager().crossInBackgroundMusic(backgroundMusicClip);
			
			onDisplayEnd = onEnd;
			
			
			if(winAmount%wonChest!=0){
				Debug.Log("THIS MUST NEVER BE DONE. YOU MUST NOT GIVE ME: ");
			}else{
				var generator = (LimitedLengthBonusResultsGeneratorWithCompletionReward)
					BonusResultsGeneratorFactory.GetResultsGenerator(BonusResultsGeneratorFactory.BonusResultsGeneratorType.LimitedLengthWithCompletionReward);

				List<BonusResultEntry> result = generator.GenerateBonusResults(winAmount,3,wonChest);

				foreach(BonusResultEntry res in result){
					possibleRooms.Add((int)res.EntryValue);
				}
				
				// Four entries mark the last room as the prize room, which Move and
				// onChestAnimationEnd treat differently.
				if(result.Count==4){
					prizeRoomWon = true;
				}
				Debug.Log("WE HAVE ENRTIES: "+possibleRooms.Count);
			}
			
			StartCoroutine(OpeningSequence());
		}
		
		/// <summary>
		/// Waits half a second, plays the door sound and opens the door, then gives the door one
		/// second before walking in.
		/// </summary>
		IEnumerator OpeningSequence(){
			yield return new WaitForSeconds(0.5f);
			SoundManager.sharedManager().playEffect(openDoorClip);
			startingDoorAnimator.SetTrigger("Open");
			yield return new WaitForSeconds(1);
			ProcessRoom();
		}
		
		/// <summary>
		/// The index starts at -1 so the first step lands on 0; an empty list calls onMoveEnd
		/// straight away.
		/// </summary>
		void FollowWayPoints(List<Transform> wayPoints, Action onMoveEnd){
			currentWayPointIndex=-1;
			this.wayPoints = wayPoints;
			this.onMoveEnd = onMoveEnd;
			goToNextWayPoint();
		}
		
		/// <summary>
		/// The first waypoint eases in, the last eases out and those between are linear; a
		/// single-waypoint walk only eases in, because index 0 is checked first. The camera turns
		/// toward the following waypoint, or toward the current one on the last step.
		/// </summary>
		void goToNextWayPoint(){
			currentWayPointIndex++;
			if(this.wayPoints.Count<=currentWayPointIndex){
				onMoveEnd();
				return;
			}
			GoEaseType type = GoEaseType.Linear;
			
			if(currentWayPointIndex==0){
				type = GoEaseType.SineIn;
			}else{
				if(currentWayPointIndex==wayPoints.Count-1){
					type=GoEaseType.SineOut;
				}
			}
			
			Transform waypoint = this.wayPoints[currentWayPointIndex];
			
			Vector3 nextPoint = waypoint.position;
			
			Vector3 targetPoint = nextPoint;
			if(currentWayPointIndex+1<this.wayPoints.Count){
				targetPoint = this.wayPoints[currentWayPointIndex+1].position;
			}
			
			moveCameraToPoint(nextPoint,targetPoint,type);
		}
		
		GoTween lookTween;
		
		void moveCameraToPoint(Vector3 worldSpaceMovePoint, Vector3 lookAtPoint,GoEaseType easeType){
			// The move runs in the parent's local space, and its duration is distance over
			// movementSpeed, so 10 units at speed 5 takes 2 seconds.
			Vector3 newPosition = mazeCamera.transform.parent.InverseTransformPoint(worldSpaceMovePoint);
			float localTime = Vector3.Distance(mazeCamera.transform.localPosition, newPosition)/movementSpeed;
			
			GoTweenFlow tweenSequence = new GoTweenFlow();
			
			GoTweenConfig moveConfig = new GoTweenConfig();
			moveConfig.addTweenProperty(new PositionTweenProperty(newPosition,false,true));
			moveConfig.setEaseType(easeType);
			GoTween moveTween = new GoTween(mazeCamera.transform,localTime,moveConfig,(tween) => {});
			
			tweenSequence.insert(0,moveTween);
			
			// The look direction is taken from the camera's position when the step starts. Any
			// running look tween is destroyed so that only one turns the camera, and it runs for
			// 0.8 s apart from the move flow.
			var rotation = Quaternion.LookRotation(lookAtPoint-mazeCamera.transform.position);
			if(lookTween!=null)
			lookTween.destroy();
			
			GoTweenConfig lookConfig = new GoTweenConfig();
			lookConfig.addTweenProperty(new RotationTweenProperty(rotation.eulerAngles,false,true));
			lookConfig.setEaseType(GoEaseType.SineInOut);
			lookTween = new GoTween(mazeCamera.transform,0.8f,lookConfig,(tween) => {});
			Go.addTween(lookTween);
			
			// Finishing each move starts the next step, which chains the whole walk.
			tweenSequence.setOnCompleteHandler( (tween) => {
				goToNextWayPoint();
			});
			
			tweenSequence.play();
			
		}
		
		/// <summary>
		/// Starts true so touches do nothing until the camera first reaches a chest.
		/// </summary>
		bool isMovingBlocked = true;
		
		bool prizeRoomWon = false;
	}
}
