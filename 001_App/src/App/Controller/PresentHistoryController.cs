/*
 * Present-history screen with one tab. OnLoad points the paginator's onLoadList at
 * LoadPresentHistory and runs OnTabSelect with the request's "tab_type". A null tab means
 * "present". Any other value ends without loading or notifying. The first visit loads page 1 in
 * the field order. The loader stops on an error scene change, shows the empty placeholder when the
 * total is 0, and binds the service's paginator.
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
	/// プレゼント履歴コントローラー
	/// </summary>
	public class PresentHistoryController : SceneController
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
		/// プレゼント履歴ページインゲーター
		/// </summary>
		[SerializeField]
		protected BindPoolPaginatorView presentPaginator;

		/// <summary>
		/// プレゼント履歴が空の場合に表示するオブジェクト
		/// </summary>
		[SerializeField]
		private GameObject emptyPresent;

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
			presentPaginator.onLoadList = LoadPresentHistory;

			// タブ選択処理
			yield return StartCoroutine(OnTabSelect(request.Get <string>("tab_type")));
		}

		/// <summary>
		/// プレゼント履歴を読み込む
		/// </summary>
		/// <returns>The present history.</returns>
		/// <param name="page">Page.</param>
		private IEnumerator LoadPresentHistory(int page, int perpage)
		{
			// The result is stored on service.presentPaginator, which OnTabSelect also checks.
			yield return StartCoroutine(service.RequestPresent(page, perpage, order));
			// On an error scene change nothing is bound and the placeholder is left unchanged.
			if (Global.SceneManager.IsErrorChangeScene)
				yield break;

			// With a total of 0 the placeholder is shown. With any other total it is hidden.
			emptyPresent.SetActive (service.presentPaginator.total == 0);
			this.Dispatcher.Set(presentPaginator.BindPath, service.presentPaginator);
		}

		// 履歴管理
		private void TabManager(int index) {
			// 非アクティブなタブのボタンを押す
			TabButton tabButton = tabButtonOnList[index];
			// Clicks the button only while its GameObject is inactive in the hierarchy.
			if(!tabButton.gameObject.activeInHierarchy){
				tabButton.OnClick();
			}
		}

		// 選んだuserのステータスダイアログ表示
		void OnLoadStatusDialog(int uid) {
			// Opens the status dialog with the user id under "Uid".
			Global.SceneManager.InstantiateDialog(statusDialog.gameObject, ControllerRequest.Create("Uid", uid));
		}

		/// <summary>
		/// タブが選択された時の処理
		/// </summary>
		/// <returns>The coroutine.</returns>
		/// <param name="tab">Tab.</param>
		private IEnumerator OnTabSelect(string tab)
		{
			if (tab == null)
				tab = "present";

			switch (tab) {
			case "present":
				TabManager(0);
				// The request is skipped when the service already holds a present paginator.
				if (service.presentPaginator == null) {
					yield return StartCoroutine (LoadPresentHistory(1, presentPaginator.perpage));
					if (Global.SceneManager.IsErrorChangeScene)
						yield break;
				}
				break;
			// Unknown tab values return before Dispatcher.Notify.
			default:
				yield break;
			}

			// コントロールを通知する
			Dispatcher.Notify();
		}
	}
}
