using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using UnityEngine;
using Global = App.Global;
using App.Master.Datatable;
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

		/// <summary>
		/// Clears the caches first, so every file in the list is downloaded again and not served
		/// from the cache.
		/// </summary>
		private void OnReload()
		{
            showDialog = true;
			confirm.SetActive(false);
	        loadingBar.gameObject.SetActive(true);
			loadingBar.InitBar();

			Caching.CleanCache();
			AssetDownloader.Instance.ClearAssetDefinitionCheckSumCaches();

			StartCoroutine(ReloadAllResources());
        }

        [DebuggerHidden]
		private IEnumerator ReloadAllResources()
		{
			var pathList = new List<string>(){
				Master.MasterManager.Instance.Path
			};

			foreach (AssetDefinition ad in AssetDownloader.Instance.AssetDefinitions.Values)
			{
				if (ad.Group != Consts.AssetDefintionGroup) continue;
				foreach (AssetGroup ag in ad.Groups.Values)
				{
					foreach (Asset gca in ag.Values)
					{
						pathList.Add(gca.Path);
					}
				}
			}

			AssetDownloader adc = AssetDownloader.Instance;
			// Every path, including the master path, counts toward the bar's total.
			int totalCount = pathList.Count;
			int currentCount = 0;

			// Starts at most 5 downloads, each taking one path off the list. The wait below covers
			// only those already started.
			for (int i = 0; i < 5; i++)
			{
				if (pathList.Count > 0)
				{
					adc.DownloadAll(pathList.Pop(), new Pair<string, Dictionary<string, object>>[] { new Pair<string, Dictionary<string, object>>("TransitionFlag", new Dictionary<string, object>() { { "IsBackground", false } }) }, null, (asset) =>
					{
						currentCount++;
						loadingBar.UpdateBar(currentCount, totalCount);
					});
				}
			}

            // Waits on the downloader's global count, so other downloads in progress also delay
            // finishing.
            while (adc.IsDownloadingCount != 0)
			{
				yield return null;
			}
		}

		protected override IEnumerator OnUnloadAnimationCompleted()
		{
			StartCoroutine(base.OnUnloadAnimationCompleted());
			// The success alert shows only when a reload was started, not when the dialog was
			// merely closed.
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
