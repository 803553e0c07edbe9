using UnityEngine;

/// <summary>
/// Holds no state or behavior.
/// </summary>
public class WinItem : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
