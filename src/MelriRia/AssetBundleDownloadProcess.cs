/*
 * Tracks one bundle's load and passes its progress and completion on to every subscribed handler,
 * with the bundle name as the first argument of each call. reportFailure and reportSuccess each
 * build a DownloadCompletionInfo with the matching result and send it through setCompletionStatus.
 * With no subscribers, reports are dropped.
 */
namespace MelriRia
{

using System;

public class AssetBundleDownloadProcess
{
	public string assetBundleName;

	public AssetBundleDownloadProcess(string bundleName)
	{
		assetBundleName = bundleName;
	}

	public event Action<string, float> reportProgress;

	public event Action<string, AssetBundleManager.DownloadCompletionInfo> OnDownloadComplete;

	public void setProgress(float progress)
	{
		if (reportProgress != null)
		{
			reportProgress(assetBundleName, progress);
		}
	}

	public void reportFailure(bool isLocalDownload)
	{
	   AssetBundleManager.DownloadCompletionInfo info;
		info = new AssetBundleManager.DownloadCompletionInfo();
		info.bundleName = assetBundleName;
		info.localDownload = isLocalDownload;
		info.result = AssetBundleManager.DownloadCompletionResult.DownloadFailed;
		setCompletionStatus(info);
	}

	public void reportSuccess(bool isLocalDownload)
	{
	   AssetBundleManager.DownloadCompletionInfo info;
		info = new AssetBundleManager.DownloadCompletionInfo();
		info.bundleName = assetBundleName;
		info.localDownload = isLocalDownload;
		info.result = AssetBundleManager.DownloadCompletionResult.DownloadSucceeded;
		setCompletionStatus(info);
	}

	/// <summary>
	/// For reports built here, info.bundleName matches the name passed to handlers. An info built
	/// by a caller is passed on unchanged.
	/// </summary>
	public void setCompletionStatus(AssetBundleManager.DownloadCompletionInfo info)
	{
		if (OnDownloadComplete != null)
		{
			OnDownloadComplete(assetBundleName, info);
		}
	}
}

}
