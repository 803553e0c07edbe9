using UnityEngine;

public class RotateBehaviour : MonoBehaviour
{

	public Vector3 RotationAmount;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The rate is in degrees per second, scaled by frame time so speed does not depend on
		// frame rate.
		transform.Rotate (RotationAmount * Time.deltaTime);
	}
}
