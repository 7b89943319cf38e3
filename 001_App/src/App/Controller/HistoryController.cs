/*
 * Shows several kinds of history (help, eat, present, thanks), each in its own paginator view.
 * OnLoad sets each view's onLoadList callback to a loader coroutine, then runs OnTabSelect for the
 * request's "tab_type". OnTabSelect presses the matching tab button and loads page 1 only when the
 * shared HistoryService has no paginator for that tab yet. It then notifies the Dispatcher. Each
 * loader asks the service for one page, stops if the scene manager reports an error scene change,
 * shows the tab's empty placeholder when the total is zero, and binds the service's paginator to
 * the view's BindPath.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using App;
using App.Model;
using App.View;
using App.View.Common;
using App.View.Common.Bind;
using App.Service;
using App.Controller.Common;

namespace App.Controller
{
	/// <summary>
	/// 全履歴コントローラー
	/// </summary>
	public class HistoryController : SceneController
	{
		/// <summary>
		/// ステータスダイアログ
		/// </summary>
		[SerializeField]
		protected StatusDialogController statusDialog;

		/// <summary>
		/// タブボタンのリスト
		/// </summary>
		[SerializeField]
		protected List<TabButton> tabButtonOnList;

		/// <summary>
		/// お願い履歴ページインゲーター
		/// </summary>
		[SerializeField]
		protected BindPoolPaginatorView helpPaginator;

		/// <summary>
		/// 食事履歴ページインゲーター
		/// </summary>
		[SerializeField]
		protected BindPoolPaginatorView eatPaginator;

		/// <summary>
		/// プレゼント履歴ページインゲーター
		/// </summary>
		[SerializeField]
		protected BindPoolPaginatorView presentPaginator;

		/// <summary>
		/// いただきます履歴ページインゲーター
		/// </summary>
		[SerializeField]
		protected BindPoolPaginatorView thanksPaginator;

		/// <summary>
		/// プレゼント履歴が空の場合に表示するオブジェクト
		/// </summary>
		[SerializeField]
		private GameObject emptyPresent;

		/// <summary>
		/// お願い履歴が空の場合に表示するオブジェクト
		/// </summary>
		[SerializeField]
		private GameObject emptyHelp;

		/// <summary>
		/// いただきます履歴が空の場合に表示するオブジェクト
		/// </summary>
		[SerializeField]
		private GameObject emptyThanks;

		/// <summary>
		/// 全履歴情報を保持するサービス
		/// </summary>
		private HistoryService service = new HistoryService();

		/// <summary>
		/// 順序
		/// </summary>
		private string order = "desc";

		/// <summary>
		/// 読み込み
		/// </summary>
		public override IEnumerator OnLoad (ControllerRequest request)
		{
			// リストの読み込み処理を登録
			helpPaginator.onLoadList = LoadHelpHistory;
			// OnTabSelect has no "eat" case, so this loader is reached only through the view's
			// onLoadList callback.
			eatPaginator.onLoadList = LoadEatHistory;
			presentPaginator.onLoadList = LoadPresentHistory;
			thanksPaginator.onLoadList = LoadThanksHistory;

			// タブ選択処理
			yield return StartCoroutine(OnTabSelect(request.Get <string>("tab_type")));
		}

		/// <summary>
		/// お願い履歴を読み込む
		/// </summary>
		/// <returns>The help history.</returns>
		/// <param name="page">Page.</param>
		private IEnumerator LoadHelpHistory (int page, int perpage)
		{
			// The service keeps the fetched page in its helpPaginator, and the lines below read it
			// from there.
			yield return StartCoroutine(service.RequestHelp(page, perpage, order));
			// When the request has led to an error scene change, binding is skipped and the view
			// keeps its previous data.
			if (Global.SceneManager.IsErrorChangeScene)
				yield break;

			// The placeholder is shown exactly when the server total is 0. With a total of 3 it is
			// hidden, even on a later page.
			emptyHelp.SetActive (service.helpPaginator.total == 0);
			this.Dispatcher.Set(helpPaginator.BindPath, service.helpPaginator);
		}

		/// <summary>
		/// 食事履歴を読み込む
		/// </summary>
		/// <returns>The eat history.</returns>
		/// <param name="page">Page.</param>
		private IEnumerator LoadEatHistory(int page, int perpage)
		{
			yield return StartCoroutine(service.RequestEat(page, perpage, order));
			if (Global.SceneManager.IsErrorChangeScene)
				yield break;

			// There is no empty placeholder for eat history, so this loader only binds the result.
			this.Dispatcher.Set(eatPaginator.BindPath, service.eatPaginator);
		}

		/// <summary>
		/// プレゼント履歴を読み込む
		/// </summary>
		/// <returns>The present history.</returns>
		/// <param name="page">Page.</param>
		private IEnumerator LoadPresentHistory(int page, int perpage)
		{
			yield return StartCoroutine(service.RequestPresent(page, perpage, order));
			if (Global.SceneManager.IsErrorChangeScene)
				yield break;

			emptyPresent.SetActive (service.presentPaginator.total == 0);
			this.Dispatcher.Set(presentPaginator.BindPath, service.presentPaginator);
		}

		/// <summary>
		/// いただきます履歴を読み込む
		/// </summary>
		/// <returns>The thanks history.</returns>
		/// <param name="page">Page.</param>
		private IEnumerator LoadThanksHistory(int page, int perpage)
		{
			// Unlike the other requests, RequestThanks takes no sort order.
			yield return StartCoroutine(service.RequestThanks(page, perpage));
			if (Global.SceneManager.IsErrorChangeScene)
				yield break;

			emptyThanks.SetActive (service.thanksPaginator.total == 0);
			this.Dispatcher.Set(thanksPaginator.BindPath, service.thanksPaginator);
		}

		// 履歴管理
		private void TabManager(int index) {
			// 非アクティブなタブのボタンを押す
			TabButton tabButton = tabButtonOnList[index];
			// The button is clicked only while its GameObject is inactive in the hierarchy. A tab
			// that is already active is left as it is.
			if(!tabButton.gameObject.activeInHierarchy){
				tabButton.OnClick();
			}
		}

		// 選んだuserのステータスダイアログ表示
		void OnLoadStatusDialog(int uid) {
			// The chosen user id goes to the status dialog under the "Uid" key.
			Global.SceneManager.InstantiateDialog(statusDialog.gameObject, ControllerRequest.Create("Uid", uid));
		}

		/// <summary>
		/// タブが選択された時の処理
		/// </summary>
		/// <returns>The coroutine.</returns>
		/// <param name="tab">Tab.</param>
		private IEnumerator OnTabSelect(string tab)
		{
			// A request without "tab_type" opens the help tab.
			if (tab == null)
				tab = "help";

			// The cases index tabButtonOnList as help 0, present 1 and thanks 2, so the inspector
			// list must keep that order.
			switch (tab) {
			case "help":
				TabManager(0);

				// お願い履歴の取得
				if (service.helpPaginator == null) {
					// The first load always requests page 1, with the page size configured on the
					// view.
					yield return StartCoroutine (LoadHelpHistory(1, helpPaginator.perpage));
					// Returning here also skips Dispatcher.Notify at the end.
					if (Global.SceneManager.IsErrorChangeScene)
						yield break;
				}
				break;
			case "present":
				TabManager(1);
				if (service.presentPaginator == null) {
					yield return StartCoroutine (LoadPresentHistory(1, presentPaginator.perpage));
					if (Global.SceneManager.IsErrorChangeScene)
						yield break;
				}
				break;
			case "thanks":
				TabManager(2);
				if (service.thanksPaginator == null) {
					yield return StartCoroutine (LoadThanksHistory(1, thanksPaginator.perpage));
					if (Global.SceneManager.IsErrorChangeScene)
						yield break;
				}
				break;
			// Any other value, "eat" included, ends the coroutine without pressing a tab or
			// notifying the Dispatcher.
			default:
				yield break;
			}

			// コントロールを通知する
			Dispatcher.Notify();
		}
	}
}
