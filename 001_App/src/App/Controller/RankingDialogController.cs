/*
 * Shows a ranking dialog with three tabbed lists (overall, own and friends), each backed by its
 * own paginated view. All paginators call back into one loader, which starts the coroutine whose
 * method name equals the current tab string, so the tab constants double as coroutine names. Each
 * list coroutine remembers the highest page it has fetched, asks the service only for newer pages
 * and then rebinds the service's list to its view. Opening a player's status dialog closes this
 * one and sets a flag, so the next load keeps the current tab and pages instead of resetting them.
 */
using UnityEngine;
using App.Service;
using App.Controller.Common;
using App.View;
using Sy;
using System.Collections;
using System.Collections.Generic;
using App.View.Common;
using App.View.Common.Bind;
using App.Controller.Friend;

namespace App.Controller {
	public class RankingDialogController : DialogController {

		/// <summary>
		/// These values are passed to StartCoroutine by name in LoadList, so each must match a
		/// coroutine method in this class.
		/// </summary>
		private const string TAB_TOTAL = "Total";
		private const string TAB_MY_TOTAL = "MyTotal";
		private const string TAB_FRIEND_TOTAL = "FriendTotal";

		[SerializeField]
		protected StatusDialogController statusDialog;
		[SerializeField]
		protected AlertDialogController alertDialog;

		[SerializeField]
		protected BindPoolPaginatorView poolPaginatorView;
		[SerializeField]
		protected BindPoolPaginatorView totalPoolPaginatorView;
		[SerializeField]
		protected BindPoolPaginatorView myTotalPoolPaginatorView;
		[SerializeField]
		protected BindPoolPaginatorView friendTotalPoolPaginatorView;

		[SerializeField]
		private List<TabButton> tabButtons;

		[SerializeField]
		protected UIPanel panel;
		[SerializeField]
		protected List<UIPanel> panels;

		private RankingService service = new RankingService();

		private string type;
		private string group;
		private string tab;

		/// <summary>
		/// Highest page already requested for each tab; 0 means nothing is loaded, so page 1 is
		/// fetched again after Initialize.
		/// </summary>
		private int totalPage;
		private int myTotalPage;
		private int friendTotalPage;

		private int uid;

		/// <summary>
		/// Set just before the status dialog opens; when OnLoad next runs on this instance it skips
		/// Initialize and tab selection, keeping the loaded lists, then clears the flag.
		/// </summary>
		private bool isLoadStatusDialog;


		public override IEnumerator OnLoad(ControllerRequest request) {
			isBack = true;

			type = request.Get<string>("Type");
			group = request.Get<string>("Group");

			poolPaginatorView.onLoadList = OnLoadList;

			totalPoolPaginatorView.onLoadList = OnLoadList;
			myTotalPoolPaginatorView.onLoadList = OnLoadList;
			friendTotalPoolPaginatorView.onLoadList = OnLoadList;

			if (!isLoadStatusDialog) {
				Initialize();

				// This local shadows the field; Initialize has just set the field to null, so
				// OnSelectTab never treats the requested tab as already selected.
				string tab = request.Get<string>("Tab");
				yield return StartCoroutine(OnSelectTab(tab));
			}

			isLoadStatusDialog = false;
		}


		/// <summary>
		/// Resets the tab, the page counters, the service's lists and the clipped panels back to
		/// their top, so the next tab selection starts again from page 1.
		/// </summary>
		private void Initialize() {
			tab = null;
			totalPage = 0;
			myTotalPage = 0;
			friendTotalPage = 0;

			if (service.totalRanking != null) {
				service.totalRanking.Clear();
			}
			if (service.myTotalRanking != null) {
				service.myTotalRanking.Clear();
			}
			if (service.friendlTotalRanking != null) {
				service.friendlTotalRanking.Clear();
			}

			foreach (UIPanel panel in panels) {
				Vector4 clipRange = panel.clipRange;
				clipRange.x = 0;
				clipRange.y = 0;
				panel.clipRange = clipRange;
				panel.transform.localPosition = Vector3.zero;
			}
		}

		private IEnumerator LoadList(int page) {
			// Unity's by-name overload: with tab "MyTotal" and page 2 this runs MyTotal(2), and
			// the bound lists are pushed to the views once it finishes.
			yield return StartCoroutine(tab, page);
			Dispatcher.Notify();
		}

		private IEnumerator Total(int page) {
			// Example: with totalPage 3, requests for pages 1 to 3 skip the network and only
			// rebind the list the service already holds; page 4 fetches and advances the counter.
			if (page > totalPage) {
				totalPage = page;
				yield return StartCoroutine(service.RequestTotal(type, group, page));

				// Page 1 means a fresh list, so the view drops rows left from an earlier load.
				if (page == 1) {
					totalPoolPaginatorView.Clear();
				}
			}
			Dispatcher.Set(totalPoolPaginatorView.BindPath, service.totalRanking);
		}

		private IEnumerator MyTotal(int page) {
			if (page > myTotalPage) {
				myTotalPage = page;
				yield return StartCoroutine(service.RequestMyTotal(type, group, page));

				if (page == 1) {
					myTotalPoolPaginatorView.Clear();
				}
			}
			Dispatcher.Set(myTotalPoolPaginatorView.BindPath, service.myTotalRanking);
		}

		private IEnumerator FriendTotal(int page) {
			if (page > friendTotalPage) {
				friendTotalPage = page;
				yield return StartCoroutine(service.RequestFriendTotal(type, group, page));

				if (page == 1) {
					friendTotalPoolPaginatorView.Clear();
				}
			}
			Dispatcher.Set(friendTotalPoolPaginatorView.BindPath, service.friendlTotalRanking);
		}

		/// <summary>
		/// タブ切り替え
		/// </summary>
		private void ChangeTab() {
			// TabIndex maps MyTotal to 1, FriendTotal to 2 and anything else, including Total, to
			// 0; the button's OnClick is invoked only when its object is inactive in the
			// hierarchy.
			TabButton tabButton = tabButtons[TabIndex()];
			if (!tabButton.gameObject.activeInHierarchy) {
				tabButton.OnClick();
			}
		}

		private int TabIndex() {
			int index = 0;
			switch (tab) {
			case TAB_MY_TOTAL:
				index = 1;
				break;
			case TAB_FRIEND_TOTAL:
				index = 2;
				break;
			case TAB_TOTAL:
				index = 0;
				break;
			}
			return index;
		}


		/// <summary>
		/// perpage is not used; only the page number reaches the tab coroutine.
		/// </summary>
		private IEnumerator OnLoadList(int page, int perpage) {
			yield return StartCoroutine(LoadList(page));
		}

		private IEnumerator OnSelectTab(string tab) {
			// A null tab from the request falls back to the overall ranking, and selecting the tab
			// already shown does nothing.
			tab = tab ?? TAB_TOTAL;
			if (this.tab == tab) {
				yield break;
			}
			// The field must be set before ChangeTab, because TabIndex reads it to pick the
			// button.
			this.tab = tab;

			ChangeTab();
			yield return StartCoroutine((LoadList(1)));
		}

		/// <summary>
		/// Closing plays the unload animation first; the status dialog for this uid is opened from
		/// the completion callback.
		/// </summary>
		private void OnLoadStatusDialog(int uid) {
			this.uid = uid;
			this.unloadAnimationCompleted = OnUnloadAnimationCompletedLoadStatusDialog;
			Global.SceneManager.CloseDialog(this);
		}
		private IEnumerator OnUnloadAnimationCompletedLoadStatusDialog() {
			isLoadStatusDialog = true;
			Global.SceneManager.InstantiateDialog(statusDialog.gameObject, ControllerRequest.Create("Uid", uid));
			yield return 0;
		}

		private IEnumerator OnRequest(int uid) {
			FriendListService service = FriendListService.Instance;
			// The uid is sent as a string with the fixed tag "ranking"; on error the service
			// message is shown in an alert dialog.
			yield return StartCoroutine(service.RequestFriendRequest(uid.ToString(), "ranking"));
			if (service.has_error) {
				Global.SceneManager.InstantiateDialog(alertDialog.gameObject, ControllerRequest.Create("Text", service.message));
				yield break;
			}
		}
	}
}
