using UnityEngine;

public class LookAtBehaviour : MonoBehaviour {

	
	public Transform Target;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// A null target leaves the rotation as it is.
		if (Target != null)
			transform.LookAt (Target);
	}
}
