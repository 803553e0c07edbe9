/*
 * Sets a LensFlare's brightness from how close the intensifyFor transform is, changing it only
 * while that transform is within flareIntenityDistance.
 */
using UnityEngine;

namespace MelriRia.Bonuses {
	public class FlareIntensifier : MonoBehaviour
	{
		public float minFlareIntensity;
		public float maxFlareIntensity;
		public Transform intensifyFor;
		public float flareIntenityDistance;
		
		private LensFlare lf;
		
		
		// Use this for initialization
		void Start () {
			lf = GetComponent<LensFlare>();
		}
		
		// Update is called once per frame
		void Update () {
			float distance = Vector3.Distance(this.transform.position,intensifyFor.position);
			if(distance<flareIntenityDistance){
				// value runs from 0 at the edge of the range to 1 at zero distance; for example,
				// distance 2 within a range of 10 gives 0.8.
				var value = 1-distance/flareIntenityDistance;
				lf.brightness = minFlareIntensity + (maxFlareIntensity-minFlareIntensity)*value;
			}
		}
	}
}
