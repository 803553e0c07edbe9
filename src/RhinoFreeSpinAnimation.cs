/*
 * On every enable, snaps the object back to the local position saved in Awake and moves it 100
 * units up over two seconds.
 */
using UnityEngine;


public class RhinoFreeSpinAnimation : MonoBehaviour {


	private Vector3 startingPosition;

	// Use this for initialization
	void Start () {
	}

	private void Awake() {
		startingPosition = transform.localPosition;
	}

	void OnEnable() {
		runAnimation();
	}

	void runAnimation() {
		// Resetting first keeps repeated enables from stacking the relative moves.
		transform.localPosition = startingPosition;
		GoTween tween = transform.localPositionTo(2.0f, new Vector3(0.0f,100.0f,0.0f), true);
		Go.addTween(tween);
	}
}
