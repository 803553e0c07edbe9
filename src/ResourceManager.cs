/*
 * Holds the scene's ResourceManager and tracks the device language. Awake sets the static
 * instance. Update polls the system language each frame, switches LocalizationManager when it
 * changes, and raises onLanguageChange. The loaders search in a fixed order: the asset bundle
 * stored under requestTag, then Resources at requestTag/Prefab/name, then Resources at the bare
 * name. If nothing is found they log an error and return null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using MelriRia;

public class ResourceManager : MonoBehaviour {

	public string debugLocal;
	public List<string> unsupportedLanguages = new List<string>();
	/// <summary>
	/// Keys are English language names as the system reports them. Any name not listed falls back
	/// to "en".
	/// </summary>
	private Dictionary<string, string> languageDictionary = new Dictionary<string, string>() {
		{"English", "en"},
		{"French", "fr"},
		{"German", "de"},
		{"Italian", "it"},
		{"Danish", "da"},
		{"Russian", "ru"},
		{"Spanish", "es"},
		{"Portuguese", "pt-BR"},
		{"Korean", "kr"},
		{"Japanese", "jp"},
	};
	/// <summary>
	/// Returns null until Awake has run.
	/// </summary>
	public static ResourceManager sharedManager{
		get{
			return instance;
		}
	}
	public EventHandler onLanguageChange;

	void Awake(){
		instance = this;
	}

	/// <summary>
	/// Runs every frame, but only changes the language and raises the event when the detected code
	/// differs from the loaded language, so the event fires once per change.
	/// </summary>
	void Update(){
		string currentLanguage = getLanguageCode (LocalizationManager.sharedManager.GetSystemLanguageEnglishName ());
		if(LocalizationManager.sharedManager.IsLanguageSupported(currentLanguage)){
			if(LocalizationManager.sharedManager.LoadedLanguage != currentLanguage){
				LocalizationManager.sharedManager.ChangeLanguage(currentLanguage);
				Debug.Log("Change language to: "+currentLanguage);

				if(onLanguageChange != null){
					onLanguageChange(this, EventArgs.Empty);
				}
			}
		}
	}

	/// <summary>
	/// For example, "German" gives "de". If "German" is in unsupportedLanguages, or the name is
	/// "Swedish", the result is "en".
	/// </summary>
	string getLanguageCode(string languageName){
		string prefix = "en";
		if (languageDictionary.ContainsKey(languageName)) {
			// unsupportedLanguages is matched against English names, not codes.
			if (!unsupportedLanguages.Contains (languageName)) {
				prefix = languageDictionary[languageName];
			}
		}
		return prefix;
	}

	public string getDeviceLanguageCode(){
		return getLanguageCode (LocalizationManager.sharedManager.GetSystemLanguageEnglishName ());
	}

	public GameObject LoadPrefab(string name){
		// The empty tag still goes through the bundle lookup and the "/Prefab/" path before trying
		// the bare name.
		return LoadPrefab (name, string.Empty);
	}

	public void LoadPrefabAsync(string name, string requestTag, Action<GameObject> onPrefabLoad){
		// The coroutine runs on this component, so onPrefabLoad is called on a later frame.
		StartCoroutine (AsyncPrefabLoadRoutine (requestTag, name, onPrefabLoad));
	}

	IEnumerator AsyncPrefabLoadRoutine(string requestTag, string name, Action<GameObject> onPrefabLoad){
		//First check if we have said the asset bundle!, then load in
		if (AssetBundleManager.instance.loadedAssetBundles.ContainsKey (requestTag)) {
			AssetBundle loaded = AssetBundleManager.instance.loadedAssetBundles [requestTag];
			var loadAssetBundleTask = loaded.LoadAssetAsync (name, typeof(GameObject));
			yield return loadAssetBundleTask;

			GameObject loadedObject = (GameObject)loadAssetBundleTask.asset;
			if (loadedObject != null) {
				onPrefabLoad(loadedObject);
				// A prefab found in the bundle skips both Resources lookups.
				yield break;
			}
		}

		string loadPath = requestTag + "/Prefab/" + name;

		var loadResourceTask = Resources.LoadAsync<GameObject> (loadPath);
		yield return loadResourceTask;

		GameObject loadedResourceObject = (GameObject)loadResourceTask.asset;
		if (loadedResourceObject != null) {
			onPrefabLoad(loadedResourceObject);
			yield break;
		}

		var loadByNameTask = Resources.LoadAsync<GameObject> (name);
		yield return loadByNameTask;

		GameObject loadedByNameObject = (GameObject)loadByNameTask.asset;
		if (loadedByNameObject == null) {
			LogManager.sharedManager.LogError ("Can't Find Prefab in Resources, or AssetBundle: " + name);
		}

		// This is called even when nothing was found, so onPrefabLoad must handle a null
		// GameObject.
		onPrefabLoad(loadedByNameObject);


	}

	/// <summary>
	/// A synchronous version of AsyncPrefabLoadRoutine, with the same three-step search.
	/// </summary>
	public GameObject LoadPrefab(string name, string requestTag){
		//First check if we have said the asset bundle!, then load in
		if (AssetBundleManager.instance.loadedAssetBundles.ContainsKey (requestTag)) {
			AssetBundle loaded = AssetBundleManager.instance.loadedAssetBundles [requestTag];
			GameObject loadedObject = (GameObject)loaded.LoadAsset (name, typeof(GameObject));
			if (loadedObject != null) {
				return loadedObject;
			}
		}

		string loadPath = requestTag + "/Prefab/" + name;

		GameObject loadedResourceObject = Resources.Load<GameObject> (loadPath);
		if (loadedResourceObject != null) {
			return loadedResourceObject;
		}

		//Just in case this bad boy was shoved in the resources folder instead
		loadedResourceObject = Resources.Load<GameObject> (name);

		if (loadedResourceObject == null) {
			LogManager.sharedManager.LogError ("Can't Find Prefab in Resources, or AssetBundle: " + name);
		}



		return loadedResourceObject;
	}

	public AudioClip LoadSound(string name, string requestTag){
		//First check if we have said the asset bundle!, then load in
		if (AssetBundleManager.instance.loadedAssetBundles.ContainsKey (requestTag)) {
			AssetBundle toLoad = AssetBundleManager.instance.loadedAssetBundles [requestTag];
			AudioClip loadedObject = (AudioClip)toLoad.LoadAsset (name, typeof(AudioClip));
			if (loadedObject != null) {
				return loadedObject;
			}
		}

		// Sounds are looked up under the same "/Prefab/" folder as prefabs.
		string loadPath = requestTag + "/Prefab/" + name;

		AudioClip loadedResourceObject = Resources.Load<AudioClip> (loadPath);
		if (loadedResourceObject != null) {
			return loadedResourceObject;
		}

		//Just in case this bad boy was shoved in the resources folder instead
		loadedResourceObject = Resources.Load<AudioClip> (name);

		if (loadedResourceObject == null) {
			LogManager.sharedManager.LogError ("Can't Find Sound in Resources, or AssetBundle: " + name);
		}



		return loadedResourceObject;
	}

	/// <summary>
	/// Text assets are never read from asset bundles and have no bare-name fallback. A miss logs
	/// the full path and returns null.
	/// </summary>
	public TextAsset LoadTextAsset(string name, string requestTag){
		string loadPath = requestTag + "/Prefab/" + name;

		TextAsset loadedResourceObject = Resources.Load<TextAsset> (loadPath);
		if (loadedResourceObject == null) {
			LogManager.sharedManager.LogError ("Can't Find TEXT ASSET!! in Resources: " + loadPath);
		}

		return loadedResourceObject;
	}

	IEnumerator internetConnectionTestCoroutine;

	/// <summary>
	/// Set in Awake. If more than one ResourceManager exists, the last one to wake replaces the
	/// others.
	/// </summary>
	private static ResourceManager instance;
}
