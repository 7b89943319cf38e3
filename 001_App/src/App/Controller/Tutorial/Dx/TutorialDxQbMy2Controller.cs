/*
 * Second Qb My-scene step, which also decides where the tutorial goes next. OnLoad publishes the
 * player's current avatar before the shared Qb load, then hides the mask. Every step change shows
 * the mask while the base step runs. Finish asks TutorialLoader whether downloads are still
 * running. If they are done, it opens the tutorial on the server and fetches the starting recipes
 * itself. Otherwise it sends the player to Tutorial_Dx_Download, which does that work after
 * loading.
 */
using UnityEngine;
using System.Collections;
using App.Model;
using App.View;
using App.View.Common;
using App.View.Common.Bind;
using App.Controller.Common;
using App.Model.Tutorial;
using App.Service;

namespace App.Controller.Tutorial.Dx
{
	public class TutorialDxQbMy2Controller : TutorialDxQbMyControllerBase
	{
		[SerializeField]
		protected GameObject mask;
		
		#region 初期化
		public override IEnumerator OnLoad (ControllerRequest request)
		{
			// 着せ替欄にバージョンアップ前の着替えデータを表示させるため
			dispatcher.Set("MyAvatar", Global.UserService.OwnUser.avatar);
			
			yield return StartCoroutine(base.OnLoad(request));
			
			// ローカル画像ダウンロードが終わったら、黒背景を消す
			if (mask != null) {
				mask.SetActive(false);
			}
		}
		#endregion

		#region 抽象メソッド実装
		protected override string GetTutorial ()
		{
			return "qb_my_2";
		}
		#endregion
		
		#region 抽象メソッド実装
		override public IEnumerator Finish ()
		{
			// ローカル画像ダウンロードが終わっていたら、ここでTutorialServiceを実行
			if ( !App.Util.TutorialLoader.IsLoading() ) {
				var service = new global::App.Service.TutorialService();
				yield return StartCoroutine(service.RequestOpen());
				if(Global.SceneManager.IsErrorChangeScene){ yield break; }
				
				// 初期レシピ取得
				yield return StartCoroutine(Global.UserRecipeService.RequestUserRecipe());
				if(Global.SceneManager.IsErrorChangeScene){ yield break; }
				
			} else {
				// 行き先シーンを
				nextSceneName = "Tutorial_Dx_Download";
			}
			// Both branches end here unless a server request has moved to an error scene.
			LoadNextScene();
		}
		#endregion
		
		#region 抽象メソッド実装
		protected override IEnumerator OnNextStep ()
		{
			if (mask != null) {
				mask.SetActive(true);
			}
			
			yield return StartCoroutine(base.OnNextStep());
			
			if (mask != null) {
				mask.SetActive(false);
			}
		}
		#endregion
		
		#region SendMessages
		protected IEnumerator OnDisableAndNextStep(GameObject obj)
		{
			// Returns at once while isStep is set; otherwise the tapped object's BoxCollider is
			// turned off so the same object can't start another step.
			if(isStep){ yield break; }
			
			if(obj != null){
				var collider = obj.GetComponent<BoxCollider>();
				if(collider != null){
					collider.enabled = false;
				}
			}
			
			yield return StartCoroutine(OnNextStep());
		}
		#endregion
	}
}
