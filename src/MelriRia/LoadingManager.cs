using System.Collections;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// Opens stages: the previous stage goes, the new stage's prefab (&lt;stage&gt;/Prefab/&lt;stage&gt;) is loaded through
	/// ResourceManager and instantiated, and its AbstractStage gets the player before it starts.
	/// </summary>
	public class LoadingManager : MonoBehaviour {
		public static LoadingManager instance;

		string resourceRequestTag;
		GameObject currentStage;

		public static LoadingManager sharedManager() {
			return instance;
		}

		void Awake() {
			instance = this;
		}

		/// <summary>The stage whose resources are asked for when a request names none.</summary>
		public void setResourceRequestTag(string tag) {
			resourceRequestTag = tag;
		}

		public string getResourceRequestTag() {
			return resourceRequestTag;
		}

		/// <summary>Loads targetStage; resources are asked for under loadingStage until the new stage sets its own tag.</summary>
		public void LoadStage(string loadingStage, string targetStage, StageOpenTriggerType trigger) {
			LogManager.sharedManager.Log("Loading stage " + targetStage + " (" + trigger + ")");
			setResourceRequestTag(loadingStage);
			if (currentStage != null) {
				Destroy(currentStage);
				currentStage = null;
			}
			StartCoroutine(loadStage(targetStage));
		}

		IEnumerator loadStage(string stageName) {
			// The previous stage goes at the end of this frame; the new one comes after it.
			yield return null;
			GameObject prefab = null;
			bool loaded = false;
			ResourceManager.sharedManager.LoadPrefabAsync(stageName, stageName, delegate(GameObject loadedPrefab) {
				prefab = loadedPrefab;
				loaded = true;
			});
			while (!loaded) {
				yield return null;
			}
			if (prefab == null) {
				yield break;
			}
			currentStage = (GameObject)Instantiate(prefab);
			currentStage.name = stageName;
			AppEnvironment.instance.setStage(stageName);
			LobbyPersistentData.instance.SetStageUnlocked(stageName);
			currentStage.GetComponent<AbstractStage>().setPlayer(AppEnvironment.instance.player);
		}
	}
}
