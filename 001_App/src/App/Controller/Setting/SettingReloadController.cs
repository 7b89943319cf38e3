/*
 * Clears the downloaded-asset caches and downloads assets again while a progress bar runs.
 * OnReload swaps the confirm panel for the bar, clears Unity's cache and the asset checksum
 * caches, then starts ReloadAllResources. The showDialog flag set there makes
 * OnUnloadAnimationCompleted show a success alert once the dialog has closed.
 */
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using UnityEngine;
using Global = App.Global;
using App.Util;
using Sy;
using App.Model;
using App.View;
using Sy.Util;
using App.Controller.Common;

namespace App.Controller.Setting
{
    public class SettingReloadController : DialogController
    {
        [SerializeField]
		private AlertDialogController alertDialog;

	    [SerializeField]
	    private LoadingBarController loadingBar;

		[SerializeField]
		private GameObject confirm;

		/// <summary>
		/// Set only by OnReload, so closing without reloading shows no alert.
		/// </summary>
		bool showDialog;

		public override IEnumerator OnLoad(ControllerRequest request)
		{	
			Initialize();
			yield break;
		}

		private void Initialize()
		{
			showDialog = false;
			confirm.SetActive(true);
			loadingBar.gameObject.SetActive(false);
		}

		private void OnReload()
		{
            showDialog = true;
			confirm.SetActive(false);
	        loadingBar.gameObject.SetActive(true);
			loadingBar.InitBar();

			// Both caches are cleared before downloading, so the assets are fetched again instead
			// of being served from the cache.
			Caching.CleanCache();
			AssetDownloader.Instance.ClearAssetDefinitionCheckSumCaches();

			StartCoroutine(ReloadAllResources());
        }

        [DebuggerHidden]
		private IEnumerator ReloadAllResources()
		{
			var pathList = new List<string>();

			// Gathers the path of every known asset definition as the download pool.
			foreach (AssetDefinition ad in AssetDownloader.Instance.AssetDefinitions.Values)
			{
				pathList.Add(ad.Path);
			}

			AssetDownloader adc = AssetDownloader.Instance;
			int currentCount = 0;

			// Starts at most 5 downloads, each taking one path off the list. The wait below and the
			// bar cover only those started.
			var started = new List<string>();
			for (int i = 0; i < 5; i++)
			{
				if (pathList.Count > 0)
				{
					started.Add(pathList[pathList.Count - 1]);
					pathList.RemoveAt(pathList.Count - 1);
				}
			}
			int startedCount = started.Count;
			int downloadId = adc.Download(started);

			// The count is read once a frame: worker threads lower it, so the bar shows what the loop ends on.
			int remainingCount = adc.GetRemainingDownloadCount(downloadId);
            while (remainingCount != 0)
			{
				yield return null;
				remainingCount = adc.GetRemainingDownloadCount(downloadId);
				// Progress is finished over started, e.g. 5 started with 2 remaining gives 3 and a
				// bar at 60 percent.
				currentCount = startedCount - remainingCount;
				loadingBar.ProgressBarByPercent(100f * currentCount / startedCount);
			}
		}

		protected override IEnumerator OnUnloadAnimationCompleted()
		{
			// The base unload routine is started without being awaited, so the alert is created at
			// once and not after it.
			StartCoroutine(base.OnUnloadAnimationCompleted());
			if (!showDialog) yield break;
            Global.SceneManager.InstantiateDialog(
                alertDialog.gameObject,
                ControllerRequest.Create("Text", Localization.instance.Get("SettingMenuScene_ReloadDialog_Alert_Success")),
                null, 
                null
            );
        }
	}
    
}
