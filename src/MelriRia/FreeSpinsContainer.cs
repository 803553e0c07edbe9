using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// The default free-spins counter: objects of the machine GUI, shown with their sparkles while free spins remain.
	/// </summary>
	public class FreeSpinsContainer : IFreeSpinsContainer {
		/// <summary>The themed counter a machine loads instead when its settings ask for a custom one.</summary>
		public static string FREE_SPINS_CONTAINER_BONANZA_PREFAB_NAME = "FreeSpinsContainerBonanza";

		private GameObject container;
		private GameObject sparkles;
		private tk2dTextMesh amount;

		public FreeSpinsContainer(GameObject container, GameObject sparkles, tk2dTextMesh amount) {
			this.container = container;
			this.sparkles = sparkles;
			this.amount = amount;
		}

		public void setPosition(Vector3 position) {
			container.transform.position = position;
		}

		public void setFreeSpins(int freeSpins) {
			container.SetActive(0 < freeSpins);
			sparkles.SetActive(0 < freeSpins);
			amount.text = freeSpins.ToString();
		}

		public void playAddedFreeSpinsAnimation(int points, string machineTag) {
			if (0 < points)
				PointsTween.Consturct(points, amount.gameObject, machineTag);
		}
	}
}
