using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// The lobby stage: it shows the player's balance, level and free-coins timer on its GUI, tells it which machines
	/// are locked, opens (downloading first when needed) the machine the player taps, and runs collect, store and
	/// settings. Its preference keys mark a stage's unlock and the featured machine (which counts as unlocked).
	/// </summary>
	public class Lobby : AbstractStage {
		public const string STAGE_UNLOCKED_STRING = "stage_unlocked_";
		public const string STAGE_UNLOCKED_VALUE = "unlocked";
		public const string FEATURED_MACHINE_STRING = "featured_machine";

		public string stageName = "Lobby";
		public AbstractLobbyGUI lobbyGUI;

		Player player;
		StageOpener stageOpener;

		public override void setPlayer(Player player) {
			this.player = player;
		}

		public override string getStageName() {
			return stageName;
		}

		void Start() {
			AdManager.instance.endTransition();
			LoadingManager.sharedManager().setResourceRequestTag(stageName);
			lobbyGUI.setStagesRequirements(GameConfig.data.STAGES_REQUIREMENTS);
			lobbyGUI.setBalanceImmediate(player.getBalance());
			lobbyGUI.setCollectState(AppEnvironment.instance.canCollect(), string.Empty);
			refreshPlayer();
			stageOpener = new StageOpener(lobbyGUI.onStageDownloadCompleted, lobbyGUI.onStageDownloadStarted,
				lobbyGUI.setStageDownloadProgress, launchStage, shouldOpenStageAfterDownload);
			lobbyGUI.onMachinePress += machinePressed;
			lobbyGUI.onCollectPress += collectPressed;
			lobbyGUI.onOpenStore += openCoinStore;
			lobbyGUI.onSettingsPress += openSettings;
			AppEnvironment.instance.onCollectChange += collectChange;
		}

		void OnDestroy() {
			if (stageOpener != null) {
				stageOpener.Unsubscribe();
			}
			if (AppEnvironment.instance != null) {
				AppEnvironment.instance.onCollectChange -= collectChange;
			}
		}

		/// <summary>
		/// Level, progress and the stages' locks. A stage the player has newly reached is recorded as unlocked, as a
		/// machine records the one it announces, so no machine announces it again.
		/// </summary>
		void refreshPlayer() {
			lobbyGUI.setLevel(player.getLevel());
			lobbyGUI.setLevelProgress(player.getLevel(), player.getScore());
			foreach (string newStage in StageUnlock.getNewMachinesUnlockedForPlayer(player)) {
				LobbyPersistentData.instance.SetStageUnlocked(newStage);
				if (GameConfig.data.getStageRequirements(newStage).requiredBalance > 0) {
					StageUnlock.setStageUnlockedToPlayerPreferences(newStage);
				}
			}
			foreach (StageRequirements requirements in GameConfig.data.STAGES_REQUIREMENTS) {
				lobbyGUI.setStageLockState(requirements.stageName, StageUnlock.isStageLocked(requirements, player));
			}
		}

		void machinePressed(string machineName) {
			stageOpener.startOpenStageRequest(machineName, player);
		}

		/// <summary>A machine whose bundles were fetched from the server waits for another tap (its tile shows play).</summary>
		bool shouldOpenStageAfterDownload(AssetBundleManager.DownloadCompletionInfo info) {
			return info.localDownload;
		}

		void launchStage(string machineName) {
			lobbyGUI.runStageLaunchAnimationSequence(machineName, delegate() {
				AdManager.instance.startTransition();
				stageOpener.openStage(machineName);
			});
		}

		void collectChange(string collectTimeString, bool canCollect) {
			lobbyGUI.setCollectState(canCollect, collectTimeString);
		}

		void collectPressed() {
			if (AppEnvironment.instance.canCollect()) {
				AppEnvironment.instance.Collect();
				SoundManager.sharedManager().playEffect(ResourceManager.sharedManager.LoadSound(StaticConfig.COIN_COLLECTED_SOUND, stageName));
				lobbyGUI.setBalance(player.getBalance(), 2f);
				lobbyGUI.shootCoinsAnimation();
				refreshPlayer();
			}
		}

		void openCoinStore() {
			ICoinStoreScreen coinStore = CoinStoreManager.instance.getCoinStore(stageName, gameObject);
			if (coinStore == null) {
				return;
			}
			coinStore.onStorePurchase = delegate(CoinPackData pack, string receipt) {
				player.addBalance(pack.totalCoins);
				lobbyGUI.shootCoinsAnimationFromPosition(coinStore.PurchasedItemPosition);
				lobbyGUI.setBalance(player.getBalance());
				CoinStoreManager.ReportPurchase(player, pack, receipt, coinStore.type.ToString(), "ShopPage");
				refreshPlayer();
			};
		}

		void openSettings() {
			SettingsScreen.Create(stageName, player.getDeviceId(), gameObject, player);
			AnalyticsManager.sharedManager().reportEvent(AnalyticsManager.SETTINGS_OPENED);
		}
	}
}
