using UnityEngine;

namespace MelriRia {
	/// <summary>The free-spins counter shown in place of the spin button while free spins remain.</summary>
	public interface IFreeSpinsContainer {
		void setPosition(Vector3 position);
		void setFreeSpins(int freeSpins);
		/// <summary>The "+N" shown when spins are added to a running count.</summary>
		void playAddedFreeSpinsAnimation(int points, string machineTag);
	}
}
