/*
 * Drives the unlock popup. Construct wires its buttons, the download overrides show progress as a
 * percentage and re-enable play, and CloseScreen marks the screen as closing so CanChangeStage
 * turns false.
 */
using System;
using UnityEngine;

namespace MelriRia {
	/// <summary>The stage-unlock popup: the stage's name, a play button that opens it, its download progress and a close button.</summary>
	public class StageUnlockScreen : AbstarctStageUnlockScreen {
		public tk2dTextMesh stageLabel;
		public tk2dTextMesh progressLabel;
		public tk2dUIItem playButton;
		public tk2dUIItem closeButton;

		string stageName;
		Player player;
		Action onClose;
		bool closing;

		public override bool CanChangeStage {
			get { return !closing; }
		}

		public override void Construct(string stageName, Player player, Action onClose) {
			this.stageName = stageName;
			this.player = player;
			this.onClose = onClose;
			stageLabel.text = stageName;
			playButton.OnClick += delegate() {
				// Play stays disabled until the download completes or Reset runs, so repeated taps
				// do not send a second request.
				playButton.enabled = false;
				machinePressed(this.stageName, this.player);
			};
			closeButton.OnClick += CloseScreen;
			Reset();
		}

		public override void CloseScreen() {
			closing = true;
			GetComponent<Screen>().Close(onClose);
		}

		public override void onStageDownloadStarted(string stageName) {
			setStageDownloadProgress(stageName, 0f);
		}

		public override void setStageDownloadProgress(string stageName, float progress) {
			// Progress is a fraction: 0.456 becomes 45.6, which rounds to "46%".
			progressLabel.text = Mathf.RoundToInt(progress * 100) + "%";
		}

		public override void onStageDownloadCompleted(string stageName, bool succeeded, string downloadInfo) {
			// On failure the label keeps the result text instead of a percentage.
			progressLabel.text = succeeded ? string.Empty : downloadInfo;
			playButton.enabled = true;
		}

		public override void Reset() {
			progressLabel.text = string.Empty;
			playButton.enabled = true;
		}
	}
}
