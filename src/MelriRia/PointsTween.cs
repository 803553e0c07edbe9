using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// A "+N" that rises from a label and vanishes.
	/// </summary>
	public class PointsTween : MonoBehaviour {
		public static string PREFAB_NAME = "PointsTween";
		private const float RISE = 60;
		private const float DURATION = 1.5f;

		public tk2dTextMesh label;

		/// <summary>Shows "+points" on the target, from the machine's own prefab when it has one.</summary>
		public static void Consturct(int points, GameObject target, string tag) {
			GameObject tween = (GameObject)Instantiate(ResourceManager.sharedManager.LoadPrefab(PREFAB_NAME, tag));
			tween.transform.parent = target.transform;
			tween.transform.position = target.transform.position;
			tween.GetComponent<PointsTween>().rise(points);
		}

		private void rise(int points) {
			label.text = "+" + points;
			Go.addTween(new GoTween(transform, DURATION, new GoTweenConfig().position(new Vector3(0, RISE, 0), true).setEaseType(GoEaseType.SineOut), t => Destroy(gameObject)));
		}
	}
}
