/*
 * Shows what a chef level-up unlocked. OnLoad fetches the level-up result and splits its entries
 * into recipes, which are web-image entries whose image_url parses as a recipe id, and status
 * entries. It then binds both lists and their counts through the Dispatcher. OnChangeView switches
 * once from the recipe page to the status page. On close it restores the BGM volume and clears the
 * dialog stack, and it runs the done callback before the base completion.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using App.Model;
using App.Model.Recipe;
using App.Service;
using App.View.Common;
using App.View.Common.Bind;
using Sy.Util;

namespace App.Controller.Common
{
	// レベルアップしたときに出る結果表示画面のためのコントローラ。
	public class ChefLevelupResultDialogController : DialogController
	{
		private const string VIEW_RECIPE = "recipe";
		private const string VIEW_STATUS = "status";
		
		[SerializeField]
		protected BindPaginatorView recipePaginatorView;
		[SerializeField]
		protected BindPaginatorView statusPaginatorView;
		[SerializeField]
		protected LevelupResultRecipePageView recipePageView;
		[SerializeField]
		protected LevelupResultStatusPageView statusPageView;
		
		private string viewType = VIEW_RECIPE;
		private List<Recipes> recipeList = new List<Recipes>();
		private List<UnlockedInfo> statusList = new List<UnlockedInfo>();
		private int recipeTotal = 0;
		private int statusTotal = 0;
		private System.Action onLevelupDone = null;
		private GameObject delTarget = null; // レベルアップダイアログの削除用

		public ChefLevelupResultDialogController()
		{
		}

		/// <summary>
		/// An entry whose image_url does not parse, or whose recipe creation throws, is logged and
		/// then dropped from both counts. Example: web "12", web "x" and one status entry give
		/// recipeTotal 1 and statusTotal 1.
		/// </summary>
		public void setViewList(List<UnlockedInfo> list)
		{
			// レシピWebViewList
			// 配列をに追加
			recipeTotal = 0;
			statusTotal = 0;
			foreach (var item in list)
			{
				if (item.IsWebImage())
				{
					try
					{
						// image_urlからレシピに変換するまてい
						int recipeId = int.Parse(item.image_url);
						Recipes recipe = Global.UserRecipeService.createRecipes (recipeId);
						recipeList.Add (recipe);
						recipeTotal++;
					} catch(Exception e) {
						Debug.Log(e.Message);
					}
				} else
				{
					statusList.Add (item);
					statusTotal++;
				}
			}
		}

		// コントローラのロード処理
		public override IEnumerator OnLoad(ControllerRequest request)
		{
			// The level-up dialog object and done callback come from the request built by
			// ChefLevelupDialogController.
			this.delTarget = request.Get <GameObject> ("levelupResultPrefab");
			this.onLevelupDone = request.Get<System.Action>("OnLevelupDone");

			yield return StartCoroutine (Global.UserService.RequestLevelupResult ());
			
			// 新しい料理人レベルをセットする
			Dispatcher.Set("Level", Global.UserService.OwnUser.level);

			// 演出のリザルト項目をセットしていく
			if (Global.UserService.LevelupResult != null)
			{
				setViewList (Global.UserService.LevelupResult.list);

				Dispatcher.Set("RecipeTotal", recipeTotal);
				
				Dispatcher.Set("Recipes", recipeList);
				Dispatcher.Set("StatusTotal", statusTotal);
				
				Dispatcher.Set("Statuses", statusList);
			}

			Dispatcher.Notify();
		}
		
		// このダイアログを閉じるタイミングのの処理
		public override IEnumerator OnUnload()
		{
			// BGMのボリュームを元に戻しておく
			SyAudio.FadeBgmVolume(0.2f, 100f);
			Global.History.ClearDialogStack ();
			yield return 0;
		}
		
		// 演出ロードの完了後の処理
		protected override IEnumerator OnUnloadAnimationCompleted()
		{
			// The callback runs before the base completion starts.
			if (onLevelupDone != null)
			{
				onLevelupDone ();
			}

			// 本来の終了処理
			yield return (StartCoroutine (base.OnUnloadAnimationCompleted ()));	
		}

		/// <summary>
		/// A one-way switch: once the status page is shown, further calls do nothing.
		/// </summary>
		public void OnChangeView() {
			if(viewType == VIEW_STATUS) {
				// ステータス表示中は表示当片を行わない。
				return;
			}
			recipePageView.OnSwitch();
			statusPageView.OnSwitch();
			viewType = VIEW_STATUS;
			Dispatcher.Notify();
		}
	}
}
