using System;
using System.Collections.Generic;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// The lobby's view: the lobby stage (Lobby) tells it the player's state and each stage's lock and download, and
	/// hears of the player's presses through its events.
	/// </summary>
	public abstract class AbstractLobbyGUI : MonoBehaviour {
		public event Action<string> onMachinePress;
		public event Action onCollectPress;
		public event Action onSettingsPress;
		public event Action onMoreGamesPress;
		public event Action onOpenStore;

		public abstract void setStagesRequirements(List<StageRequirements> listOfRequirements);
		public abstract void setStageLockState(string stageName, bool isLocked);
		public abstract void setLevelProgress(int level, long progress);
		public abstract void setLevel(int level);
		public abstract void setCollectState(bool canCollect, string collectTimeString);
		public abstract void setBalance(long balance);
		public abstract void setBalance(long balance, float duration);
		public abstract void setBalanceImmediate(long balance);
		public abstract void shootCoinsAnimation();
		public abstract void shootCoinsAnimationFromPosition(Vector3 shootingSourcePosition);
		public abstract void setStageDownloadProgress(string stageName, float progress);
		public abstract void onStageDownloadStarted(string stageName);
		public abstract void onStageDownloadCompleted(string stageName, bool downloadSucceeded, string resultString);
		/// <summary>Whether the stage's download is running, for a view built while it runs.</summary>
		public abstract void setStageDownloadStatus(string stageName, bool isDownloading);
		/// <summary>onComplete runs when the animation ends; the stage opens then.</summary>
		public abstract void runStageLaunchAnimationSequence(string stageName, Action onComplete);
		public abstract void runStageLockedAnimationSequence(string stageName, Action onComplete);
		/// <summary>Turns the lobby's input on or off, e.g. while a popup is up.</summary>
		public abstract void SetUIStatus(bool enabled);

		protected void OnMachinePress(string machineName) {
			if (onMachinePress != null) {
				onMachinePress(machineName);
			}
		}

		protected void OnCollectPress() {
			if (onCollectPress != null) {
				onCollectPress();
			}
		}

		protected void OnSettingsPress() {
			if (onSettingsPress != null) {
				onSettingsPress();
			}
		}

		protected void OnMoreGamesPress() {
			if (onMoreGamesPress != null) {
				onMoreGamesPress();
			}
		}

		protected void OnOpenStore() {
			if (onOpenStore != null) {
				onOpenStore();
			}
		}
	}
}
