/*
 * Loads the asset bundles a stage needs, one after another, either from Unity's cache or after
 * asking the server for a download URL, and keeps the loaded bundles by name. Each bundle being
 * loaded has one AssetBundleDownloadProcess in currentDownloadProcesses, and a later request for
 * the same bundle attaches its handlers to that process instead of starting a second load. A stage
 * load walks its bundle list in order, starting each next bundle from the previous bundle's
 * success handler, and folds each bundle's progress into one stage-wide value. The loadAssetBundle
 * coroutine finishes a process and records the bundle's version in player preferences for later
 * checks.
 */
namespace MelriRia
{

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleManager : MonoBehaviour
{
	private static AssetBundleManager instance_;

	/// <summary>
	/// A key is present while that bundle is loading. Entries are added before a load starts and
	/// removed after the process has reported.
	/// </summary>
	private Dictionary<string, AssetBundleDownloadProcess> currentDownloadProcesses = new Dictionary<string, AssetBundleDownloadProcess>();

	public Dictionary<string, AssetBundle> loadedAssetBundles = new Dictionary<string, AssetBundle>();

	/// <summary>
	/// Set when any instance is destroyed. After that, the instance getter stops creating managers.
	/// </summary>
	public static bool wasDestroyed = false;

	public event Action<string, float> onDownloadProgressChange;

	public event Action<string, AssetBundleManager.DownloadCompletionInfo> onDownloadCompleted;

	/// <summary>
	/// On first use, creates a GameObject carrying this component. Once wasDestroyed is set, it
	/// returns the existing field, which may refer to a destroyed object, and creates nothing.
	/// </summary>
	public static AssetBundleManager instance
	{
		get
		{
			if(instance_ == null && !wasDestroyed)
			{
				instance_ = Create();
			}
			return instance_;
		}
	}

	private static AssetBundleManager Create()
	{
	   GameObject go = new GameObject("AssetBundleManager");
		return go.AddComponent<AssetBundleManager>();
	}

	private void OnDestroy()
    	{
		wasDestroyed = true;
	}

	public bool isStagesAssetBundleLoaded(StageRequirements requirements)
	{
		return isAssetBundlesLoaded(requirements.getRequiredAssetBundles());
	}

	private bool isAssetBundlesLoaded(List<string> assetBundles)
	{
		foreach (string assetBundle in assetBundles)
		{
			if (!isAssetBundleLoaded(assetBundle))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// A bundle configured with version 0 counts as loaded without being in loadedAssetBundles. Any
	/// other version needs an entry there.
	/// </summary>
	public bool isAssetBundleLoaded(string bundleName)
	{
	   AssetBundleConfiguration assetBundle = getAssetBundleConfigurations(bundleName);
		if(assetBundle.getVersion() > 0)
		{
			if (!loadedAssetBundles.ContainsKey(bundleName))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Linear search of the configured bundles by exact name. Returns the first match, or null when
	/// none matches.
	/// </summary>
	public AssetBundleConfiguration getAssetBundleConfigurations(string bundleName)
	{
		foreach (AssetBundleConfiguration bundleConfig in GameConfig.data.ASSET_BUNDLE_CONFIGURATIONS)
		{
			if (bundleConfig.name == bundleName)
			{
				return bundleConfig;
			}
		}
		return null;
	}

	public bool needToDownloadStage(StageRequirements requirement)
	{
		foreach (string assetBundleName in requirement.getRequiredAssetBundles())
		{
			if (needToDownloadAssetBundle(assetBundleName))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A download is needed when Unity's cache lacks the configured version under the key name +
	/// "_assetBundle", or when the version saved in preferences differs. Example: config version 3,
	/// cache holds 3, preferences hold 2, so the result is true. Version 0 never downloads, and a
	/// missing preference counts as 0.
	/// </summary>
	public bool needToDownloadAssetBundle(string assetBundleName)
	{
	   AssetBundleConfiguration assetCfg = getAssetBundleConfigurations(assetBundleName);
		if (assetCfg.getVersion() == 0)
		{
			return false;
		}
	   int versionOnLocal = 0;
		if (PlayerPreferencesWriter.HasKey(assetBundleName + "_version"))
		{
			versionOnLocal = PlayerPreferencesWriter.GetInt(assetBundleName + "_version");
		}
		return !Caching.IsVersionCached(assetBundleName + "_assetBundle", assetCfg.getVersion()) || versionOnLocal != assetCfg.getVersion();
	}

	public void DownloadAssetBundlesForStage(StageRequirements requirements, IPlayer player)
	{
		// The stage starts out marked local only if none of its bundles needs a download. Each
		// bundle's own result is ANDed into this flag along the chain.
		startDownloadForBundleInStage(requirements, 0, player, !needToDownloadStage(requirements), null);
	}

	public void DownloadAssetBundlesForStage(StageRequirements requirements, IPlayer player, Action<string, DownloadCompletionInfo> OnComplete)
	{
		startDownloadForBundleInStage(requirements, 0, player, !needToDownloadStage(requirements), OnComplete);
	}

	/// <summary>
	/// Handles bundleIndex; the success handler then calls back with the next index, so bundles
	/// load strictly one at a time. Once the index passes the end, which happens at once for an
	/// empty list, a stage success goes to both the event and OnComplete.
	/// </summary>
	private void startDownloadForBundleInStage(StageRequirements requirements, int bundleIndex, IPlayer player, bool isLocalDownload, Action<string, DownloadCompletionInfo> OnComplete)
	{
		if (bundleIndex < requirements.getRequiredAssetBundles().Count)
		{
		   string bundle = requirements.getRequiredAssetBundles()[bundleIndex];
			DownloadAssetBundle(bundle, player, delegate(string bundleName, float progress)
			{
			   int bundlesCount = requirements.getRequiredAssetBundles().Count;
			   int reportingBundleIndex = requirements.getRequiredAssetBundles().IndexOf(bundleName);
			   // Maps one bundle's progress onto the whole stage. With 4 bundles, bundle index 1
			   // at 0.5 gives 1/4 + 0.5/4 = 0.375.
			   float progressNormalized = (float)reportingBundleIndex / bundlesCount + progress / bundlesCount;
				if (onDownloadProgressChange != null)
				{
					onDownloadProgressChange(requirements.stageName, progressNormalized);
				}
			}, delegate(string bundleName, DownloadCompletionInfo info)
			{
				// A failure ends the chain, so the remaining bundles are never started.
				if (info.result == AssetBundleManager.DownloadCompletionResult.DownloadFailed)
				{
					// DownloadCompletionInfo is a struct, so this sets the stage name on this
					// handler's own copy only.
					info.stageName = requirements.stageName;
					if (onDownloadCompleted != null)
					{
						onDownloadCompleted(requirements.stageName, info);
					}
					if (OnComplete != null)
					{
						OnComplete(requirements.stageName, info);
					}
				}
				else
				{
				   // IndexOf returns the first match, so for a bundle listed twice the chain
				   // resumes after its first occurrence.
				   int nextBundleIndex = requirements.getRequiredAssetBundles().IndexOf(bundleName) + 1;
					startDownloadForBundleInStage(requirements, nextBundleIndex, player, isLocalDownload && info.localDownload, OnComplete);
				}
			});
		}
		else
		{
		   DownloadCompletionInfo stageInfo = new DownloadCompletionInfo();
			stageInfo.stageName = requirements.stageName;
			stageInfo.result = AssetBundleManager.DownloadCompletionResult.DownloadSucceeded;
			stageInfo.localDownload = isLocalDownload;
			if (onDownloadCompleted != null)
			{
				onDownloadCompleted(requirements.stageName, stageInfo);
			}
			if (OnComplete != null)
			{
				OnComplete(requirements.stageName, stageInfo);
			}
		}
	}

	private void DownloadAssetBundle(string bundleName, IPlayer player, Action<string, float> reportProgress, Action<string, DownloadCompletionInfo> OnComplete)
	{
		// Keeps one process per bundle: the new caller's handlers join the running load and fire
		// when it reports.
		if (isAssetBundleCurrentlyLoading(bundleName))
		{
			LogManager.sharedManager.Log("bundle loading, attaching events");
	 	   AssetBundleDownloadProcess process = currentDownloadProcesses[bundleName];
			process.reportProgress += reportProgress;
			process.OnDownloadComplete += OnComplete;
			return;
		}
		// An already-loaded bundle reports progress 1 and success synchronously, so in a stage
		// chain the next bundle starts within this call.
		if (isAssetBundleLoaded(bundleName))
		{
			LogManager.sharedManager.Log("bundle loaded, calling callback");
			reportProgress(bundleName, 1f);
		   DownloadCompletionInfo info = new DownloadCompletionInfo();
			info.result = AssetBundleManager.DownloadCompletionResult.DownloadSucceeded;
			info.bundleName = bundleName;
			info.localDownload = true;
			OnComplete(bundleName, info);
			return;
		}
	   AssetBundleConfiguration assetBundleConfiguration = getAssetBundleConfigurations(bundleName);
	   bool toDownload = needToDownloadAssetBundle(bundleName);
	   AssetBundleDownloadProcess newProcess = new AssetBundleDownloadProcess(bundleName);
		newProcess.reportProgress += reportProgress;
		newProcess.OnDownloadComplete += OnComplete;
		// Registered before any loading begins, because the coroutine and the server callbacks
		// look the process up by name.
		currentDownloadProcesses.Add(bundleName, newProcess);
		if (toDownload)
		{
			if (assetBundleConfiguration.name == bundleName)
			{
				if (assetBundleConfiguration.getVersion() != 0)
				{
	   Dictionary<string, string> parameters = new Dictionary<string, string>{{"bundleName", bundleName}};
	   // Sends the standard device fields plus bundleName and assetBundleVersion. The reply is
	   // read as JSON holding an assetbundle_url field.
	   ServerRequest request = Reporter.getStandardServerRequestWithParameters(player, parameters);
					request.addField("assetBundleVersion", assetBundleConfiguration.getVersion());
					request.sendRequest("assetbundle_url", delegate(ServerResponse www)
					{
						JSONObject jsonObj = new JSONObject(www.text, false);
						if (jsonObj)
						{
						   string url = jsonObj.GetField("assetbundle_url").str;
							LogManager.sharedManager.Log("URL do asset = " + url);
							// Purges cached versions below the current one under the bundle's
							// cache key before loading from the URL.
							RemovePreviousAsstBundleVersions(bundleName + "_assetBundle", assetBundleConfiguration.getVersion());
	   StartCoroutine(loadAssetBundle(url, bundleName, assetBundleConfiguration.getVersion(), false));
						}
						else
						{
							// A reply that does not parse, like the failed request below, reports
							// a remote failure and frees the bundle name so it can be tried again.
							currentDownloadProcesses[bundleName].reportFailure(false);
							currentDownloadProcesses.Remove(bundleName);
						}
					}, delegate(ServerResponse www)
					{
						currentDownloadProcesses[bundleName].reportFailure(false);
						currentDownloadProcesses.Remove(bundleName);
					});
				}
			}
		}
		else
		{
	   // No download is needed, so the cache key itself is passed in place of a URL and the load
	   // is marked local.
	   StartCoroutine(loadAssetBundle(bundleName + "_assetBundle", bundleName, assetBundleConfiguration.getVersion(), true));
		}
	}

	/// <summary>
	/// Unloads only bundles of the old stage that the new stage does not need.
	/// </summary>
	public void unloadOldStageAndKeepNewStage(StageRequirements oldStageRequirements, StageRequirements newStageRequirement)
	{
		foreach (string bundleName in oldStageRequirements.getRequiredAssetBundles())
		{
			bool isStillNeeded = newStageRequirement.getRequiredAssetBundles().Contains(bundleName);
			if (!isStillNeeded)
			{
				UnloadAssetBundle(bundleName);
			}
		}
	}

	/// <summary>
	/// Unload(true) also destroys objects already loaded from the bundle. Unknown names are
	/// ignored.
	/// </summary>
	public void UnloadAssetBundle(string bundleName)
	{
		if (loadedAssetBundles.ContainsKey(bundleName))
		{
			loadedAssetBundles[bundleName].Unload(true);
			loadedAssetBundles.Remove(bundleName);
		}
	}

	private IEnumerator loadAssetBundle(string url, string bundleName, int version, bool localDownload)
	{
		// Unity's cache must be ready before LoadFromCacheOrDownload is used.
		while (!Caching.ready)
		{
			yield return null;
		}
		Debug.Log(bundleName + " :: loading from: " + url + " (version: " + version + ")");
	   DownloadCompletionInfo info = new DownloadCompletionInfo();
		info.bundleName = bundleName;
		info.localDownload = localDownload;
		info.result = AssetBundleManager.DownloadCompletionResult.DownloadSucceeded;
	   AssetBundleDownloadProcess process = currentDownloadProcesses[bundleName];
		if (localDownload)
		{
			process.setProgress(0f);
		}
		else
		{
	   // A remote load first spends about six seconds of real time yielding each frame while
	   // reporting (startTime + 6 - now) / 6, a value that falls from 1 toward 0.
	   float startTime = Time.realtimeSinceStartup;
			for (float time = startTime + 6f; time > Time.realtimeSinceStartup; time = startTime + 6f)
			{
				process.setProgress((time - Time.realtimeSinceStartup) / 6f);
				yield return null;
			}
		}
	   // The version number selects the cache entry: a cached match is loaded, and otherwise the
	   // url is fetched.
	   WWW loader = WWW.LoadFromCacheOrDownload(url, version);
	   float startTimeLoad = Time.realtimeSinceStartup;
		while (!loader.isDone)
		{
			process.setProgress(loader.progress);
			// A load that has made no progress after 6 seconds is given up; one still progressing
			// is waited for.
			if (startTimeLoad + 6f < Time.realtimeSinceStartup && loader.progress == 0f)
			{
				break;
			}
			yield return null;
		}
	   AssetBundle bundle = loader.assetBundle;
		loader.Dispose();
		// A null bundle covers both a failed load and one abandoned by the stall check above.
		if (bundle == null)
		{
			process.reportFailure(localDownload);
			currentDownloadProcesses.Remove(bundleName);
			yield break;
		}
		// On success, older cached versions under the same key are dropped. For example, version 3
		// checks versions 0, 1 and 2.
		RemovePreviousAsstBundleVersions(url, version);
		loadedAssetBundles[bundleName] = bundle;
		// needToDownloadAssetBundle compares against this saved version on later checks.
		PlayerPreferencesWriter.SetInt(bundleName + "_version", version);
		// Reported before removal, because the process is looked up by name here.
		currentDownloadProcesses[bundleName].reportSuccess(localDownload);
		currentDownloadProcesses.Remove(bundleName);
	}

	private void RemovePreviousAsstBundleVersions(string url, int version)
	{
		for (int i = 0; i < version; i++)
		{
			RemoveAssetBundleFromCache(url, i);
		}
	}

	/// <summary>
	/// Acts only when that version is cached. It then opens a load request for that version with a
	/// fixed CRC and disposes of it at once.
	/// </summary>
	private void RemoveAssetBundleFromCache(string url, int version)
	{
	   uint crc = 305402420u;
		if (Caching.IsVersionCached(url, version))
		{
	   WWW www = WWW.LoadFromCacheOrDownload(url, version, crc);
			www.Dispose();
		}
	}

	/// <summary>
	/// True while any required bundle has an active process.
	/// </summary>
	public bool isStageCurrentlyLoading(StageRequirements requirements)
	{
	   List<string> bundles = requirements.getRequiredAssetBundles();
		foreach (string bundleName in bundles)
		{
			if (isAssetBundleCurrentlyLoading(bundleName))
			{
				return true;
			}
		}
		return false;
	}

	private bool isAssetBundleCurrentlyLoading(string bundleName)
	{
		return currentDownloadProcesses.ContainsKey(bundleName);
	}

	/// <summary>
	/// Per-bundle reports fill bundleName, while stage-level reports fill stageName; a stage
	/// success leaves bundleName unset. Because this is a struct, each handler gets its own copy.
	/// </summary>
	public struct DownloadCompletionInfo
	{
		public string bundleName;

		public string stageName;

		public bool localDownload;

		public AssetBundleManager.DownloadCompletionResult result;
	}

	public enum DownloadCompletionResult
	{
		DownloadSucceeded = 0,
		DownloadFailed = 1,
	}
}

}
