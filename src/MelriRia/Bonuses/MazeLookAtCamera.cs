using UnityEngine;

namespace MelriRia.Bonuses
{
	public class MazeLookAtCamera : MonoBehaviour
	{
		public Transform lookAt;
		
		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
			if(lookAt==null){
				return;
			}
			// Keeping its own height means it turns only around the vertical axis and never tilts.
			transform.LookAt(new Vector3(lookAt.position.x,transform.position.y,lookAt.position.z));
		}
	}
}
