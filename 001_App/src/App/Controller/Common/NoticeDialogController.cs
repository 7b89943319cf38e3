/*
 * Notice list dialog opened over the My screen. OnLoad unchecks the read-all toggle, finds the
 * parent MyController, requests the notice list, records the unread count and binds the list.
 * Tapping a notice marks it read and then acts on its type: some types load another scene, others
 * close this dialog and open a detail or present dialog from an unloadAnimationCompleted handler,
 * and the rest simply close.
 */
using System.Collections;
using System.Collections.Generic;
using App.Model;
using App.Service;
using UnityEngine;


namespace App.Controller.Common
{
	public class NoticeDialogController : DialogController
	{
		/// <summary>
		/// The service holds the list and the unread count between OnLoad and the read requests.
		/// </summary>
		protected NoticeService noticeService = new NoticeService ();

		protected MyNotice selectedNotice;

		protected int unreadCount;

		protected My.MyController myController;

		public GameObject infoDetailDialogPrefab;

		public GameObject noticeDialogBody;

		public My.MyPresentController presentDialog;

		public UIToggle toggle;

		public override IEnumerator OnLoad (ControllerRequest request)
		{
			if (toggle.value) {
				toggle.value = false;
			}
			// Null when the parent is not a MyController; LoadPresent calls through this
			// reference.
			this.myController = this.GetParentController () as My.MyController;
			yield return StartCoroutine (this.noticeService.RequestList ());
			// The count is read after the list request so that it reflects the list just fetched.
			this.unreadCount = this.noticeService.GetCount ();
			this.dispatcher.Set ("NoticeList", this.noticeService.NoticeList);
			this.dispatcher.Notify ();
		}

		public void OnClickInfoDetail (MyNotice notice)
		{
			StartCoroutine (this.OnClickInfoDetailRoutine (notice));
		}

		protected IEnumerator OnClickInfoDetailRoutine (MyNotice notice)
		{
			this.selectedNotice = notice;
			yield return StartCoroutine (this.noticeService.RequestRead (notice.id, notice.IsInfo ()));
			// Read again after marking the notice read, so the detail dialog's isBack sees the
			// count without this notice.
			this.unreadCount = this.noticeService.GetCount ();
            switch (selectedNotice.type)
            {
                case "request_friend":
                    Global.SceneManager.LoadScene("FriendList");
                    yield break;
                case "help":
                    Global.SceneManager.LoadScene("History", ControllerRequest.Create(new object[] { "tab_type", "help" }));
                    yield break;
                case "news":
                    // The handler is added before CloseDialog, so the detail dialog opens only
                    // after this dialog's unload animation has finished.
                    this.unloadAnimationCompleted += this.OnUnloadAnimationCompletedLoadDetail;
                    Global.SceneManager.CloseDialog(this);
                    yield break;
                case "present":
                case "invite_present":
                case "quest_present":
                case "feature_present":
                case "ranking_present":
                    this.unloadAnimationCompleted += this.LoadPresent;
                    Global.SceneManager.CloseDialog (this);
                    yield break;
                case "eat":
                case "raid_write":
                case "raid_request_friend":
                case "king_bbs":
                case "king_team":
                case "event_request_help":
                case "event_request_friend":
                    // These types, and any type not listed, fall through to a plain close.
                    break;
            }
			Global.SceneManager.CloseDialog (this);
		}

		public override IEnumerator OnUnload ()
		{
			yield return StartCoroutine (base.OnUnload ());
		}

		protected IEnumerator OnUnloadAnimationCompletedLoadDetail ()
		{
			// True when unread notices remain and the read-all toggle is off; for example,
			// unreadCount 2 with the toggle off gives true.
			bool isBack = 0 < this.unreadCount && !this.IsReadAllChecked ();
			ControllerRequest req = ControllerRequest.Create (new object[] {
				"Info",
				this.selectedNotice,
				"IsBack",
				isBack
			});
			Global.SceneManager.InstantiateDialog (this.infoDetailDialogPrefab, req);
			yield break;
		}

		protected IEnumerator LoadPresent ()
		{
			this.myController.LoadPresentDialog ();
			yield break;
		}

		public bool IsReadAllChecked ()
		{
			// Returns false when no toggle is assigned.
			return this.toggle != null && this.toggle.value;
		}
	}
}
