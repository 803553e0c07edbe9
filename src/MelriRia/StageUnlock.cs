using UnityEngine;
using System;
using System.Collections.Generic;

namespace MelriRia
{
	public class StageUnlock : MonoBehaviour
	{
		#region Members

		private AbstarctStageUnlockScreen m_stageUnlockScreen = null;
		private StageOpener m_stageOpener = null;
		public bool shouldEnterStageAfterDownload = true;
		private bool m_didOppenStage = false;

		public Action<string> onWillChangeStage;
		#endregion

		#region Methods
		/// <summary>
		/// Constructs the specified stage unlock screen.
		/// </summary>
		/// <param name="stageName">Stage name.</param>
		/// <param name="player">Player.</param>
		/// <param name="onClose">On close.</param>
		public void Construct(string stageName, Player player, Action onClose)
		{	
			// The opener reports download start, progress and completion back through these
			// callbacks; openStage runs only when shouldOpenStageAfterDownload allows it.
			m_stageOpener = new StageOpener (onDownloadCompleted, onStageDownloadStarted, onDownloadProgressChange, openStage, shouldOpenStageAfterDownload);

			// Construct expects an AbstarctStageUnlockScreen on this same GameObject; without one
			// the next line throws.
			m_stageUnlockScreen = GetComponent(typeof(AbstarctStageUnlockScreen)) as AbstarctStageUnlockScreen;

			m_stageUnlockScreen.OnMachinePress += onMachinePress;

			m_stageUnlockScreen.Construct (stageName, player, onClose);
		}

		private void onMachinePress(string machine, Player player){
			m_stageOpener.startOpenStageRequest (machine, player);
		}

		/// <summary>
		/// A local download always opens the stage; a remote one opens it only when
		/// shouldEnterStageAfterDownload is set.
		/// </summary>
		private bool shouldOpenStageAfterDownload(AssetBundleManager.DownloadCompletionInfo downloadInfo){
			return downloadInfo.localDownload || shouldEnterStageAfterDownload;
		}

		/// <summary>
		/// Does nothing while the screen reports it cannot change stage, so a refused call leaves
		/// m_didOppenStage false and a later call can still go through.
		/// </summary>
		public void changeStage(string stageName){
			if (m_stageUnlockScreen.CanChangeStage) {

				m_stageUnlockScreen.CloseScreen ();
				AdManager.instance.startTransition ();

				SoundManager.sharedManager ().fadeOutSecondryBackgroundMusic ();
				m_stageOpener.openStage (stageName);

				// Set last, so openStage ignores any further requests once a change has begun.
				m_didOppenStage = true;
			}
		}

		/// <summary>
		/// A subscriber to onWillChangeStage takes over the decision and is expected to call
		/// changeStage itself; with no subscriber the stage changes at once.
		/// </summary>
		private void openStage (string stageName)
		{
			if (m_didOppenStage == false) {
				if (onWillChangeStage != null) {
					onWillChangeStage (stageName);
				} else {
					changeStage (stageName);
				}
			}
		}

		private void onStageDownloadStarted(string stageName){
			m_stageUnlockScreen.onStageDownloadStarted (stageName);
		}

		private void onDownloadProgressChange(string stageName, float progress){
			m_stageUnlockScreen.setStageDownloadProgress(stageName, progress);
		}

		private void onDownloadCompleted(string stageName, bool downloadSucceeded, string downloadInfo){
			m_stageUnlockScreen.onStageDownloadCompleted (stageName, downloadSucceeded, downloadInfo);
		}

		/// <summary>
		/// Gets the new machines unlocked for player.
		/// </summary>
		/// <returns>The new machines unlocked for player.</returns>
		/// <param name="player">Player.</param>
		public static List<string> getNewMachinesUnlockedForPlayer(Player player)
		{
			List<string> newlyUnlockedStages = new List<string> ();
			List<StageRequirements> stagesRequirements = GameConfig.data.STAGES_REQUIREMENTS;

			foreach( StageRequirements requirements in stagesRequirements ) {

				//if player is in level or has money for the stage.
				if (player.getBalance() >= requirements.requiredBalance && player.getLevel() >= requirements.requiredLevel) {
					//if stage is locked.
					if(isStageLocked(requirements, player)){
						newlyUnlockedStages.Add(requirements.stageName);
					}
				}
			}

			return newlyUnlockedStages;
		}

		/// <summary>
		/// Sets the stage as unlocked to player preferences.
		/// </summary>
		/// <param name="stageName">Stage name.</param>
		public static void setStageUnlockedToPlayerPreferences(string stageName)
		{
			PlayerPreferencesWriter.SetString (Lobby.STAGE_UNLOCKED_STRING + stageName, Lobby.STAGE_UNLOCKED_VALUE);
		}

		/// <summary>
		/// Determines if is stage locked for the specified player.
		/// </summary>
		/// <returns><c>true</c> if is stage locked the specified requirements player; otherwise, <c>false</c>.</returns>
		/// <param name="requirements">Requirements.</param>
		/// <param name="player">Player.</param>
		public static bool isStageLocked(StageRequirements requirements, Player player)
		{
			string stageUnlockedString = Lobby.STAGE_UNLOCKED_VALUE;
			string stageUnlockKey = Lobby.STAGE_UNLOCKED_STRING;

			//if it is a featured machine
			if( PlayerPreferencesWriter.HasKey( Lobby.FEATURED_MACHINE_STRING )) {
				string featuredMachine = PlayerPreferencesWriter.GetString( Lobby.FEATURED_MACHINE_STRING );

				if( featuredMachine.Equals( requirements.stageName)) {
					return false;
				}
			}

			if( PlayerPreferencesWriter.HasKey( stageUnlockKey + requirements.stageName )){
				string stageUnlockValue = PlayerPreferencesWriter.GetString( stageUnlockKey + requirements.stageName );

				if( stageUnlockValue.Equals( stageUnlockedString )) {
					return false;
				}
			}

			return !LobbyPersistentData.instance.IsStageOpen(requirements.stageName);
		}

		#endregion
		/// <summary>
		/// Reset this instance.
		/// </summary>
		public void Reset(){
			m_stageUnlockScreen.Reset ();
		}

		/// <summary>
		/// Unsubscribe relies on m_stageOpener, which exists only after Construct has run.
		/// </summary>
		void OnDestroy(){
			m_stageOpener.Unsubscribe ();
		}

	}
}
