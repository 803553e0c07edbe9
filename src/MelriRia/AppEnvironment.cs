using System;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// The running app's environment, on the boot object: it makes the player, opens the first stage, knows the
	/// stage being played and the one before it, and runs the free-coins collect timer.
	/// </summary>
	public class AppEnvironment : MonoBehaviour {
		public static AppEnvironment instance;

		public long collectAmount = 1000;
		public int collectIntervalMinutes = 60;

		/// <summary>The time left to the next collect (or empty) and whether the player can collect now; a new
		/// listener gets the current state at once.</summary>
		public event Action<string, bool> onCollectChange {
			add { collectChange += value; if (collectText != null) value(collectText, canCollect()); }
			remove { collectChange -= value; }
		}
		Action<string, bool> collectChange;
		public event Action<SpecialGift> onSpecialGift;

		public Player player { get; private set; }
		public string PreviousStageName { get; private set; }

		string stageName;
		string collectText;

		void Awake() {
			instance = this;
		}

		void Start() {
			BillingManager.sharedManager().Wake();
			// The first stage opens once the server has answered with the player's stored preferences, or failed.
			PlayerPreferencesSyncer.loadPlayerPrefsFromDB(new Player(), OpenFirstStage, OpenFirstStage);
		}

		void OpenFirstStage() {
			player = new Player();
			ReplaceStage(GameConfig.data.FIRST_STAGE, StageOpenTriggerType.AppStart);
		}

		void OnApplicationPause(bool paused) {
			if (paused && player != null) {
				PlayerPreferencesSyncer.savePlayerPrefsToDB(player);
			}
		}

		void OnApplicationQuit() {
			OnApplicationPause(true);
		}

		void Update() {
			if (player == null) {
				return;
			}
			bool collect = canCollect();
			string text = collect ? string.Empty : (player.getNextCollectDate() - DateTime.Now).ToString(@"hh\:mm\:ss");
			if (text != collectText) {
				collectText = text;
				if (collectChange != null) {
					collectChange(text, collect);
				}
			}
		}

		public string getStageName() {
			return stageName;
		}

		public void setStage(string name) {
			PreviousStageName = stageName;
			stageName = name;
		}

		public bool canCollect() {
			return DateTime.Now >= player.getNextCollectDate();
		}

		/// <summary>Credits the free coins and starts the timer to the next collect.</summary>
		public void Collect() {
			if (!canCollect()) {
				return;
			}
			player.addBalance(collectAmount);
			player.setNextCollectDate(DateTime.Now.AddMinutes(collectIntervalMinutes));
		}

		/// <summary>Swaps the stage in place, the current stage's resources standing in while the new one loads.</summary>
		public void ReplaceStage(string name, StageOpenTriggerType trigger) {
			LoadingManager.instance.LoadStage(stageName ?? name, name, trigger);
		}
	}
}
