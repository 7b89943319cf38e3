/*
 * Recipe version of the feature dialog. After the base load it shows the recipe quest list from a
 * static cache shared by all instances. It requests a new list on a forced request, an empty cache
 * or a term change. The ranking tab loads the player's ranking and rewards through a static
 * five-minute cache; a per-instance time throttles tab switches, and the reload button clears the
 * cache. Buttons close this dialog and open the recipe, reward or next-reward dialog with the
 * stored request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Controller.Recipe;
using App.Model;
using App.Model.Feature.Recipe;
using App.View.Common;
using App.View.Common.Bind;
using UnityEngine;

namespace App.Controller.Feature {
	public class FeatureRecipeDialog : FeatureDialog {
		//================================================================================
		// フィールド.
		//================================================================================

		private const string TAB_RANKING = "ranking";
		/// <summary>
		/// In minutes; used both for the tab throttle and for the ranking cache's lifetime.
		/// </summary>
		private const int TAB_RANKING_REQUEST_SPAN = 5;

		[SerializeField]
		private PagedRecipeDialogController recipeDialog;
		[SerializeField]
		private FeatureRecipeRewardDialog rewardDialog;
		[SerializeField]
		private FeatureRecipeNextRewardController nextRewardDialog;

		[SerializeField]
		private ActiveButtonTimer reloadButton;
		[SerializeField]
		private BindSingleListView rankingRewardList;

		/// <summary>
		/// These static caches are shared by every instance and outlive the dialog;
		/// ClearRankingCache resets the ranking ones.
		/// </summary>
		private static FeatureRecipeQuest cachedRecipeQuest;
		private static DateTime cachedRankingRequestTime;
		private static Ranking cachedRanking;
		private static List<FeatureRecipeReward> cachedRewardList;

		private FeatureRecipeQuest recipeQuest;

		private DateTime tabRankingRequestTime = DateTime.MinValue;

		//================================================================================
		// パブリックメソッド.
		//================================================================================

		public override IEnumerator OnLoad(ControllerRequest request) {
			yield return StartCoroutine(base.OnLoad(request));

			recipeQuest = cachedRecipeQuest;
			if (isForceRequest || recipeQuest == null || isChangeTerm) {
				// The cache is cleared before the request and refilled with whatever the service
				// returns, null included.
				cachedRecipeQuest = null;
				yield return StartCoroutine(service.RequestRecipeQuest());

				recipeQuest = service.recipeQuest;
				// Uses up the shared flag set by FeatureDialog.ForceRequest.
				isForceRequest = false;

				cachedRecipeQuest = recipeQuest;
			}

			if (recipeQuest == null) {
				yield break;
			}

			Dispatcher.Set("QuestList", recipeQuest.list);
			Dispatcher.Notify();
		}

		private bool CanRequestTabRanking() {
			// リクエストしてない
			if (tabRankingRequestTime == DateTime.MinValue) {
				return true;
			}

			// 最短更新時間オーバー
			TimeSpan timeSpan = DateTime.Now.Subtract(tabRankingRequestTime);
			// A request at 10:00 checked at 10:03 gives 3 minutes and returns false; at 10:05 it
			// returns true.
			if (timeSpan.TotalMinutes < TAB_RANKING_REQUEST_SPAN) {
				return false;
			}

			return true;
		}

		public static void ClearRankingCache() {
			// MinValue makes the next age check in LoadCurrentRankingList far exceed the span, so
			// the cache counts as expired.
			cachedRankingRequestTime = DateTime.MinValue;
			cachedRanking = null;
			cachedRewardList = null;
		}

		//================================================================================
		// プライベートメソッド.
		//================================================================================

		protected IEnumerator LoadCurrentRankingList() {
			rankingRewardList.ClearChildrenForce();

			Ranking ranking = null;
			List<FeatureRecipeReward> rewardList = null;

			// The shared cache is dropped once it is 5 or more minutes old, which forces a new
			// request below.
			TimeSpan timespan = DateTime.Now.Subtract(cachedRankingRequestTime);
			if (timespan.TotalMinutes >= TAB_RANKING_REQUEST_SPAN) {
				ClearRankingCache();
			}

			if (cachedRanking == null) {
				yield return StartCoroutine(service.RequestCurrentRanking(feature.master.id, "recipe"));

				// The instance throttle time and the shared cache time are both set when the
				// response arrives.
				tabRankingRequestTime = DateTime.Now;
				cachedRankingRequestTime = tabRankingRequestTime;
				ranking = service.currentRank;
				cachedRanking = service.currentRank;
				rewardList = service.currendRewardList;
				cachedRewardList = service.currendRewardList;
			} else {
				ranking = cachedRanking;
				rewardList = cachedRewardList;
			}

			// A null ranking leaves the list cleared and publishes nothing.
			if (ranking == null) {
				yield break;
			}

			string nickname = string.Format("{0} {1}", Global.UserService.OwnUser.nickname, Localization.Localize("FeatureDialog_Label_Ranking_Username"));
			// During the teaser, the rank shows as "--" and no reward list is published.
			string rank = feature.master.IsTeaser() ? "--" : ranking.rank.ToString();
			string lastModDate = string.Format("{0} {1} {2}", Localization.Localize("Common_Label_Mark"), ranking.datetime.ToString("yyyy/MM/dd hh:mm"), Localization.Localize("Common_Label_AtTime"));

			Dispatcher.Set("UserName", nickname);
			Dispatcher.Set("UserRanking", rank);
			Dispatcher.Set("RankingDatetime", lastModDate);
			Dispatcher.Set("CurrentRewardList", feature.master.IsTeaser()? null : rewardList);
			Dispatcher.Notify();
		}

		//================================================================================
		// イベント.
		//================================================================================

		protected override void OnButtonAction(ModelBase model) {
			var row = model as FeatureRecipeQuestRow;

			// The row's category is passed as a string to the recipe dialog, which opens after
			// this dialog's close animation.
			request = ControllerRequest.Create("Category", row.category.ToString());
			unloadAnimationCompleted = OnUnloadAnimationCompletedLoadRecipeDialog;
			Global.SceneManager.CloseDialog(this);
		}

		private IEnumerator OnUnloadAnimationCompletedLoadRecipeDialog() {
			Global.SceneManager.InstantiateDialog(recipeDialog.gameObject, request);
			yield break;
		}

		private void OnLoadRewardDialog() {
			unloadAnimationCompleted = OnUnloadAnimationCompletedLoadRewardDialog;
			// Sends the whole recipe quest and the teaser flag to the reward dialog.
			request = ControllerRequest.Create("FeatureQuest", recipeQuest, "IsTeaser", feature.master.IsTeaser());
			Global.SceneManager.CloseDialog(this);
		}

		private IEnumerator OnUnloadAnimationCompletedLoadRewardDialog() {
			Global.SceneManager.InstantiateDialog(rewardDialog.gameObject, request);
			yield break;
		}

		private IEnumerator OnUnloadAnimationCompletedLoadNextRewardDialog() {
			Global.SceneManager.InstantiateDialog(nextRewardDialog.gameObject, request);
			yield break;
		}

		private void OnChangeTab(string type) {
			if (type != TAB_RANKING) {
				return;
			}

			if (CanRequestTabRanking()) {
				// The time is recorded before loading, so tab switches during the request are
				// throttled as well.
				tabRankingRequestTime = DateTime.Now;
				StartCoroutine(LoadCurrentRankingList());
			}
		}

		private void OnRewardButtonAction(ModelBase model) {
			var row = model as FeatureRecipeQuestRow;
			request = ControllerRequest.Create("FeatureQuest", row);
			unloadAnimationCompleted = OnUnloadAnimationCompletedLoadNextRewardDialog;
			Global.SceneManager.CloseDialog(this);
		}

		private void OnReloadButtonClick() {
			// Clicks are ignored while the timer is running.
			if (reloadButton.IsPlaying()) {
				return;
			}

			// Clearing the shared cache forces LoadCurrentRankingList to request again.
			ClearRankingCache();

			reloadButton.Initialize();
			reloadButton.Play();

			StartCoroutine(LoadCurrentRankingList());
		}
	}
}
