/*
 * Runs the maze bonus screen. StartBonus instantiates the Maze3D prefab under this screen, gives
 * it the bonus denomination and starts it with the win. The arrows call Move and hide until the
 * maze reports that a room interaction is over. Both arrows loop a sideways wiggle through GoKit
 * chains; when the display ends, the chains are destroyed, the screen closes and onBonusEnd
 * receives the score.
 */
using UnityEngine;

namespace MelriRia.Bonuses
{
	[RequireComponent(typeof(Screen))]
	public class Maze3DScreen : AbstractBonus{
		
		Screen bonusScreen;
		
		public GameObject mazeObject;
		Maze3D maze;
		
		public tk2dUIItem arrowLeft;
		public tk2dUIItem arrowRight;
		
		GoTweenChain[] chain = new GoTweenChain[2];
		
		// Use this for initialization
		void Start () {
			arrowLeft.OnClick+=OnClickLeft;
			arrowRight.OnClick+=OnClickRight;
			ShouldShowInstructions=false;
			// maze is assigned only in StartBonus, so this subscription relies on StartBonus
			// running before Start.
			maze.OnRoomInteractionEnd+= OnRoomInteractionEnd;
			
			// The left arrow moves left then right and the right arrow the reverse, 20 units each
			// over 0.5 s; each chain restarts itself on completion, so it loops until destroyed.
			GoTweenChain tweenChainArrow1 = new GoTweenChain();
		    tweenChainArrow1.append(getMoveLeft(arrowLeft.transform));
		    tweenChainArrow1.append(getMoveRight(arrowLeft.transform));
			
			GoTweenChain tweenChainArrow2 = new GoTweenChain();
		    tweenChainArrow2.append(getMoveRight(arrowRight.transform));
		    tweenChainArrow2.append(getMoveLeft(arrowRight.transform));
		        
    		tweenChainArrow1.setOnCompleteHandler( (tween) => {
    			tweenChainArrow1.restart(true);
    		});
    		tweenChainArrow1.play();
    		
			tweenChainArrow2.setOnCompleteHandler( (tween) => {
    			tweenChainArrow2.restart(true);
    		});
    		tweenChainArrow2.play();
			
			chain[0] = tweenChainArrow1;
			chain[1] = tweenChainArrow2;
		}	
		
		void OnRoomInteractionEnd(){
			showArrows();
		}
		
		void showArrows(){
			arrowLeft.gameObject.SetActive(true);
			arrowRight.gameObject.SetActive(true);
		}
		
		GoTween getMoveRight(Transform transform){
			GoTweenConfig config = new GoTweenConfig();
			config.addTweenProperty(new PositionTweenProperty(new Vector3(20,0,0),true,true));
			config.setEaseType(GoEaseType.SineInOut);
			return new GoTween(transform,0.5f,config,(tween) => {});
		}
		
		GoTween getMoveLeft(Transform transform){
			GoTweenConfig config = new GoTweenConfig();
			config.addTweenProperty(new PositionTweenProperty(-new Vector3(20,0,0),true,true));
			config.setEaseType(GoEaseType.SineInOut);
			return new GoTween(transform,0.5f,config,(tween) => {});
		}
		
		void hideArrows(){
			arrowLeft.gameObject.SetActive(false);
			arrowRight.gameObject.SetActive(false);
		}
		
		void OnClickLeft(){
			hideArrows();
			maze.Move(true);
		}
		
		void OnClickRight(){
			hideArrows();
			maze.Move(false);
		}
		
		/// <summary>
		/// A click on this object forwards a chest touch, which Maze3D ignores unless the camera
		/// has reached a chest.
		/// </summary>
		void OnMouseDown(){
			maze.onTouchChest();
		}
		
		//prize to be awarded at the end
		int prizeWon=0;
		
	    public override void StartBonus(int scoreAmount, System.Action<int> onBonusEnd)
	    {
			prizeWon = scoreAmount;
			GameObject mazeInstance = Instantiate(mazeObject);
			maze = mazeInstance.GetComponent<Maze3D>();
			maze.transform.parent = transform;
			// Set before Display, which builds rooms only when the win divides evenly by this
			// value.
			maze.wonChest = bonusDenominator;
			
			
			
			bonusScreen = GetComponent<Screen>();
			maze.Display(scoreAmount,delegate(){
				foreach(GoTweenChain item in chain){
					item.destroy();
				}
				SoundManager.sharedManager().crossInSpinSound();
				bonusScreen.Close(delegate{
					onBonusEnd(scoreAmount);
				});
			});
		}
	}
}
