/*
 * Downloads a named asset bundle into the app's persistent data folder in two chained coroutines.
 * The .manifest file is fetched and saved first. Only if that succeeds is the bundle itself
 * fetched, shown in the progress module and saved under the bundle's own name. The caller's
 * callback runs only after both files are written. A missing connection or any request error ends
 * the chain and shows a bottom tip for two seconds, and the callback is then not called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using WelteVik.Core.Const;
using WelteVik.Core.NetworkState;
using WelteVik.Core.PopupMessage;
using WelteVik.UIModule.DownlaodProgress;

namespace WelteVik.Core.Download
{

	public class DownloadManager : MonoSingleton<DownloadManager>
	{

		public void Init()
		{

		}

		/// <summary>
		/// 下载AB包
		/// </summary>
		/// <param name="assetBundleName">Asset bundle name.</param>
		/// <param name="callback">Callback.</param>
		public void DownloadAssetBundle(string assetBundleName, Action callback = null)
		{
			// Connectivity is checked only here; later failures are caught by the error checks
			// inside the coroutines.
			if (NetworkStateManager.Instance.HasNetworkConnect())
			{
				StartCoroutine(DownloadManifestThroughWWW(assetBundleName, callback));
			}
			else
			{
				OnDownloadAssetBundleFailed();
			}
		}


		/// <summary>
		/// 下载Manifest文件
		/// </summary>
		/// <returns>The AB pack.</returns>
		private IEnumerator DownloadManifestThroughWWW(string assetBundleName, Action callback = null)
		{
			string url = "http://assets.example/ARGuide/AssetBundles//" + PathConst.AndroidAssetBundlesFolderName + "/" + assetBundleName;
			string suffix = ".manifest";
			WWW manifestWWW = new WWW(url + suffix);

			yield return manifestWWW;

			if (manifestWWW.isDone && string.IsNullOrEmpty(manifestWWW.error))
			{
				byte[] manifestBytes = manifestWWW.bytes;
				File.WriteAllBytes(Application.persistentDataPath + "/" + assetBundleName + suffix, manifestBytes);
				yield return new WaitForEndOfFrame();

				// The bundle download starts only here, so a failed manifest request skips the
				// bundle request entirely.
				StartCoroutine(DownloadAssetBundleThroughWWW(assetBundleName, callback));
			}
			else
			{
				OnDownloadAssetBundleFailed();
			}
		}


		private IEnumerator DownloadAssetBundleThroughWWW(string assetBundleName, Action callback = null)
		{
			string url = "http://assets.example/ARGuide/AssetBundles//" + PathConst.AndroidAssetBundlesFolderName + "/" + assetBundleName;

			WWW assetbundleWWW = new WWW(url);
			DownloadProgressModule.Instance.ShowProgress(assetbundleWWW);

			yield return assetbundleWWW;

			if (assetbundleWWW.isDone && string.IsNullOrEmpty(assetbundleWWW.error))
			{
				byte[] assetBundleBytes = assetbundleWWW.bytes;
				File.WriteAllBytes(Application.persistentDataPath + "/" + assetBundleName, assetBundleBytes);
				yield return new WaitForEndOfFrame();

				// The callback is optional; with null, the saved files are the only result.
				if (callback != null)
				{
					callback();
				}
			}
			else
			{
				OnDownloadAssetBundleFailed();
			}
		}


		private void OnDownloadAssetBundleFailed()
		{
			//提示底部失败信息
			PopupMessageManager.Instance.ShowTip("资源加载异常", TipPosition.Bottom, 2f);
		}
	}

}
