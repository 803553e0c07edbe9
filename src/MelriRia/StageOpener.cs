/*
 * Subscribes to the shared AssetBundleManager's progress and completion events in its constructor,
 * so each instance stays attached until Unsubscribe is called. startOpenStageRequest tracks a
 * single requested stage, and a newer request replaces the older one. Events for any other stage
 * name are ignored. When the requested download completes, the request is cleared and the owner is
 * told the result. On success, the owner's predicate decides whether onOpenStage fires. openStage
 * is a separate step that swaps the running stage.
 */
using System;

namespace MelriRia {
	/// <summary>
	/// Opens a stage on the player's request: the stage's asset bundles are fetched first (reporting start, progress
	/// and completion), then the stage opens if the owner allows it after that download.
	/// </summary>
	public class StageOpener {
		Action<string, bool, string> onDownloadCompleted;
		Action<string> onDownloadStarted;
		Action<string, float> onDownloadProgress;
		Action<string> onOpenStage;
		Func<AssetBundleManager.DownloadCompletionInfo, bool> shouldOpenStageAfterDownload;
		/// <summary>
		/// Null when no request is pending, so later events for a finished stage fall through the
		/// name checks.
		/// </summary>
		string requestedStage;

		public StageOpener(Action<string, bool, string> onDownloadCompleted, Action<string> onDownloadStarted,
				Action<string, float> onDownloadProgress, Action<string> onOpenStage,
				Func<AssetBundleManager.DownloadCompletionInfo, bool> shouldOpenStageAfterDownload) {
			this.onDownloadCompleted = onDownloadCompleted;
			this.onDownloadStarted = onDownloadStarted;
			this.onDownloadProgress = onDownloadProgress;
			this.onOpenStage = onOpenStage;
			this.shouldOpenStageAfterDownload = shouldOpenStageAfterDownload;
			// Without Unsubscribe, the manager keeps calling this instance's handlers.
			AssetBundleManager.instance.onDownloadProgressChange += downloadProgressChanged;
			AssetBundleManager.instance.onDownloadCompleted += downloadCompleted;
		}

		public void startOpenStageRequest(string stageName, Player player) {
			StageRequirements requirements = GameConfig.data.getStageRequirements(stageName);
			requestedStage = stageName;
			// Start is reported only when bundles must be fetched, but the download request is
			// made either way.
			if (AssetBundleManager.instance.needToDownloadStage(requirements)) {
				onDownloadStarted(stageName);
			}
			AssetBundleManager.instance.DownloadAssetBundlesForStage(requirements, player);
		}

		void downloadProgressChanged(string stageName, float progress) {
			if (stageName == requestedStage) {
				onDownloadProgress(stageName, progress);
			}
		}

		void downloadCompleted(string stageName, AssetBundleManager.DownloadCompletionInfo info) {
			if (stageName != requestedStage) {
				return;
			}
			// Cleared before the callbacks, so a repeated completion is ignored and a callback may
			// start a fresh request without it being wiped.
			requestedStage = null;
			bool succeeded = info.result == AssetBundleManager.DownloadCompletionResult.DownloadSucceeded;
			// The result's enum name serves as the description text.
			onDownloadCompleted(stageName, succeeded, info.result.ToString());
			if (succeeded && shouldOpenStageAfterDownload(info)) {
				onOpenStage(stageName);
			}
		}

		/// <summary>Leaves the current stage for this one; the old stage's bundles go unless the new one needs them.</summary>
		public void openStage(string stageName) {
			StageRequirements current = GameConfig.data.getStageRequirements(AppEnvironment.instance.getStageName());
			// If the running stage has no requirements entry, nothing is unloaded.
			if (current != null) {
				AssetBundleManager.instance.unloadOldStageAndKeepNewStage(current, GameConfig.data.getStageRequirements(stageName));
			}
			AppEnvironment.instance.ReplaceStage(stageName, StageOpenTriggerType.OpenedFromAnotherStage);
		}

		public void Unsubscribe() {
			// Skipped when no manager instance is left to unsubscribe from.
			if (AssetBundleManager.instance != null) {
				AssetBundleManager.instance.onDownloadProgressChange -= downloadProgressChanged;
				AssetBundleManager.instance.onDownloadCompleted -= downloadCompleted;
			}
		}
	}
}
