/*
 * Lists users waiting on the own user and lets them all be rejected after a confirmation. The
 * paging overrides follow the request list but use the waiting paginator. After the user confirms,
 * RejectAll tells the parent controller, waits for a done alert to close, and then closes this
 * dialog.
 */
using System.Collections;
using UnityEngine;
using App.Model;
using App.View.Common;

namespace App.Controller.FriendList
{
    public class FriendWaitListDialogController : FriendListBaseDialogController
    {
        [SerializeField] private AlertDialogController alertDialog;

	    protected override IEnumerator InitializeList()
	    {
			// Existing pages are cleared before page 1 is loaded with the view's page size.
			if (service.waitingPaginator != null)
			{
				service.waitingPaginator.Clear();
			}

			yield return StartCoroutine(LoadList(1, poolPaginatorView.perpage));
		    Dispatcher.Notify();
	    }

	    protected override IEnumerator LoadList(int page, int perpage)
	    {
		    yield return StartCoroutine(service.RequestFriendWaitMe(page, perpage));
		    dispatcher.Set(poolPaginatorView.BindPath, service.waitingPaginator);
	    }

        private IEnumerator RejectAll()
        {
            ((UnityEngine.Component)GetParentController()).SendMessage("OnRejectAll");
            // This dialog stays open until the modal done alert is dismissed.
            yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(alertDialog.gameObject, ControllerRequest.Create(
                "Text", Localization.instance.Get("FriendListScene_RejectConfirmDialog_Alert_Done")
            )));
            Global.SceneManager.CloseDialog(this);
        }

        private void OnRejectAll()
        {
            ControllerRequest cr = ControllerRequest.Create(
                "Text", Localization.instance.Get("FriendListScene_RejectConfirmDialog_Label"),
                "OKButtonText", Localization.instance.Get("FriendListScene_RejectConfirmDialog_Button_Reject"),
                "CancelButtonText", Localization.instance.Get("Common_Button_Cancel")
            );

            // The callback starts RejectAll only when the confirm dialog reports OK; a cancel
            // changes nothing.
            StartCoroutine(
                Global.SceneManager.InstantiateDialogModal(
                    this.cln.gameObject,
                    cr,
                    null,
                    (DialogController dialog) =>
                    {
                        ConfirmDialogController ccd = dialog as ConfirmDialogController;
                        if (ccd.IsOk())
                        {
                            StartCoroutine(RejectAll());
                        }
                    }
                )
            );
        }
    }
}
