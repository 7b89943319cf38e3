/*
 * Shows a loading screen while the tutorial downloads run, then takes the player to the My scene.
 * OnLoad reads the starting rate from TutorialLoader, shows and primes the loading bar, and fills
 * in the version and loading text. It also hooks StartLoading to the load-animation-complete
 * event. StartLoading polls the loader each fixed update and, once loading stops, runs
 * FinishLoading. FinishLoading opens the tutorial on the server, fetches the starting recipes and
 * changes scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using App.Model;
using App.View;
using App.View.Common;
using App.Controller.Common;

namespace App.Controller.Tutorial.Dx
{
	public class TutorialDxDonwloadController : SceneController 
	{
		#region inspector
		[SerializeField]
		private UILabel version;
		#endregion

		#region フィールド
		[SerializeField]
		private LoadingBarController loadingBar;
		
		[SerializeField]
		protected UnityEngine.UI.Text loadingTextLabel;
		
		private float rate;
		#endregion
		
		#region 初期化
		public override IEnumerator OnLoad(ControllerRequest request)
		{			
			// Read before the bar is drawn so the first draw already shows progress made earlier.
			rate = GetDownloadRate();
			if (loadingBar == null) {
				loadingBar = LoadingBarController.GetLoadingBarController();
			}
			loadingBar.gameObject.SetActive(true);
			
			version.text = "ver." + Sy.SyServerConfig.CurrentAppVersion;
			
			loadingTextLabel.text = Localization.instance.Get ("Tutorial_Dx_Download_LoadingText");
			
			loadingBar.InitBar();
			UpdateLoadingBar();
			
			loadAnimationCompleted += new AnimationComplete(StartLoading);
			
			Dispatcher.Set("Uid", GameConfig.uid);
			Dispatcher.Notify();
			
            yield return 0;
		}	
		#endregion
		
		protected IEnumerator StartLoading()
		{
			while(IsLoading()){
				
				var currentRate = GetDownloadRate();
				// Only a larger reading is applied, so the bar never moves backward if the loader
				// reports a lower rate.
				if(rate < currentRate){
					rate = currentRate;
					UpdateLoadingBar();
				}
				yield return new WaitForFixedUpdate();
			}
			// Forces a full bar when loading ends, even if the last poll saw less.
			rate = 100f;
			UpdateLoadingBar();
			
			yield return StartCoroutine(FinishLoading());
		}
		
		protected IEnumerator FinishLoading()
		{
			// チュートリアル状態を更新
			var service = new global::App.Service.TutorialService();
			yield return StartCoroutine(service.RequestOpen());
			// Stops here if the request switched to an error scene, so neither the recipe request
			// nor the scene change follows it.
			if(Global.SceneManager.IsErrorChangeScene){ yield break; }
			
			// 初期レシピ取得
			yield return StartCoroutine(Global.UserRecipeService.RequestUserRecipe());
			if(Global.SceneManager.IsErrorChangeScene){ yield break; }
			
			Global.SceneManager.LoadScene("My", ControllerRequest.Create("isFirst", true));
		}
		
		protected void UpdateLoadingBar()
		{
			loadingBar.ProgressBarByPercent(rate);
		}
		
		private bool IsLoading(){
			return App.Util.TutorialLoader.IsLoading();
		}
		private float GetDownloadRate(){
			return App.Util.TutorialLoader.GetDownloadRate();
		}
	}
}
