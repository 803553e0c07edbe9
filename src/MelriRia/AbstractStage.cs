using UnityEngine;

namespace MelriRia {
	/// <summary>A stage of the game (a machine, a lobby): the loader gives it the player before it starts.</summary>
	public abstract class AbstractStage : MonoBehaviour {
		/// <summary>The view's pause held while the five-of-a-kind screen is up.</summary>
		public const string FIVE_OF_A_KIND_PAUSE_TAG = "FIVE_OF_A_KIND";

		public abstract void setPlayer(Player player);

		public abstract string getStageName();
	}
}
