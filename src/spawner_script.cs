using UnityEngine;

public class spawner_script : MonoBehaviour {

    public GameObject bubble;

	// Use this for initialization
	void Start () {

        // Spawns one copy of the prefab at a fixed screen position when the scene starts.
        Instantiate(bubble, new Vector3(600, 300, -10), Quaternion.identity);

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
