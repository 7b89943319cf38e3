/*
 * Lets the user pick a filter and a sort option, then returns both ids through a callback supplied
 * in the request. OnLoad reads the starting ids, the callback and the tab captions, and shows
 * either the filter tab or the sort tab. The select handlers take the id and caption from the
 * pressed button, and the enter handler reports the pair and closes the dialog.
 */
using System.Collections;
using UnityEngine;
using App.View.Common;
using App.View.FriendList.Button;

namespace App.Controller.FriendList
{
	public class FriendListSelectDialogController : DialogController {
		[SerializeField] protected GameObject filterTab;
		[SerializeField] protected GameObject sortTab;
		[SerializeField] protected TextView[] filterTabTextViews;
		[SerializeField] protected TextView[] sortTabTextViews;

		protected int filterType;
		protected int sortType;

		/// <summary>
		/// Setting the caption writes it to every TextView in filterTabTextViews so all copies of
		/// the label match; SortTabText does the same for the sort views.
		/// </summary>
		protected string FilterTabText {
			get {
				return filterTabText;
			}
			set {
				filterTabText = value;
				foreach (TextView textView in filterTabTextViews) {
					textView.text = value;
				}
			}
		}
		private string filterTabText;

		protected string SortTabText {
			get {
				return sortTabText;
			}
			set {
				sortTabText = value;
				foreach (TextView textView in sortTabTextViews) {
					textView.text = value;
				}
			}
		}
		private string sortTabText;

		private System.Action<int,int> callback;

		public override IEnumerator OnLoad(ControllerRequest request)
		{

			filterType = request.Get<int>("FilterType");
			sortType = request.Get<int>("SortType");
			callback = request.Get<System.Action<int,int>>("Callback");

			string filterName = request.Get<string>("FilterName");
			// An empty or missing name keeps whatever caption the tab already shows.
			if (!string.IsNullOrEmpty(filterName)) {
				FilterTabText = filterName;
			}

			string sortName = request.Get<string>("SortName");
			if (!string.IsNullOrEmpty(sortName)) {
				SortTabText = sortName;
			}

			bool isSortTab = request.Get<bool>("IsSortTab");
			if (isSortTab) {
				filterTab.SetActive(false);
				sortTab.SetActive(true);
			} else {
				filterTab.SetActive(true);
				sortTab.SetActive(false);
			}

			yield return 0;
		}

		public override System.Collections.IEnumerator OnUnload()
		{
			yield return 0;
		}

		private void OnSelectFilterType(GameObject sender) {
			// A sender without a SelectDialogEventButton is ignored, leaving the current id and
			// caption unchanged.
			SelectDialogEventButton selectDialogEventButton = sender.GetComponent<SelectDialogEventButton>();
			if (selectDialogEventButton != null) {
				filterType = selectDialogEventButton.ButtonId;
				FilterTabText = selectDialogEventButton.LabelName;
			}
		}

		private void OnSelectSortType(GameObject sender) {
			SelectDialogEventButton selectDialogEventButton = sender.GetComponent<SelectDialogEventButton>();
			if (selectDialogEventButton != null) {
				sortType = selectDialogEventButton.ButtonId;
				SortTabText = selectDialogEventButton.LabelName;
			}
		}

		private void OnPressEnterButton() {
			// The dialog closes even when no callback was supplied.
			if (callback != null) {
				callback(filterType, sortType);
			}

			Global.SceneManager.CloseDialog(this);
		}
	}
}
