using System;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// The popup that announces a newly unlocked stage: the player taps the stage to open it, and the popup shows
	/// the stage's download while StageUnlock fetches it.
	/// </summary>
	public abstract class AbstarctStageUnlockScreen : MonoBehaviour {
		public event Action<string, Player> OnMachinePress;

		/// <summary>False once the screen is closing.</summary>
		public abstract bool CanChangeStage { get; }

		public abstract void Construct(string stageName, Player player, Action onClose);
		public abstract void CloseScreen();
		public abstract void onStageDownloadStarted(string stageName);
		public abstract void setStageDownloadProgress(string stageName, float progress);
		public abstract void onStageDownloadCompleted(string stageName, bool succeeded, string downloadInfo);
		/// <summary>Back to the state after Construct.</summary>
		public abstract void Reset();

		protected void machinePressed(string stageName, Player player) {
			if (OnMachinePress != null) {
				OnMachinePress(stageName, player);
			}
		}
	}
}
