/*
 * Shows a dialog listing the helpers and the total from a help history passed in the request, then
 * picks a follow-up screen by setting unloadAnimationCompleted before closing itself. The thanks
 * button sends one thanks letter to every listed helper, closes the dialog, and once the close
 * animation ends opens the send-effect dialog, passing on the caller's callback. Tapping a friend
 * closes the dialog instead and opens that friend's status dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace App.Controller.Kitchen {

public class KitchenHelpHistoryDialogController : DialogController
{
	[SerializeField]
	private Common.StatusDialogController statusDialog;
	[SerializeField]
	private ThanksLetter.ThanksLetterSendEffectDialogController thanksLetterSendEffectPrefab;
	private Service.KitchenService service = new Service.KitchenService();
	private Service.ThanksLetterService thanksLetterService = new Service.ThanksLetterService();
	private Model.Kitchen.HelpHistory history;
	private int friendUid;
	public System.Action callback;

	public override IEnumerator OnLoad(ControllerRequest request)
	{
		history = request.Get<Model.Kitchen.HelpHistory>("HelpHistory");
		callback = request.Get<System.Action>("Callback");
		Dispatcher.Set("Helpers", history.helpers);
		Dispatcher.Set("Total", history.total);
		yield return 0;
		Dispatcher.Notify();
	}

	public IEnumerator OnClickThanksButton()
	{
		// Collects the uid of every helper so one request covers them all.
		var uids = history.helpers.ConvertAll(o => o.uid);
		yield return StartCoroutine(thanksLetterService.RequestSend(uids));
		// If the request led to an error scene change, the dialog is left as it is and no effect
		// is shown.
		if(Global.SceneManager.IsErrorChangeScene){yield break;}

		// This handler has to be set before CloseDialog, because it chooses what the close
		// animation runs when it ends.
		unloadAnimationCompleted = OnUnloadAnimationCompletedShowFriendLetterSendEffect;
		Global.SceneManager.CloseDialog(this);
	}

	private void OnLoadFriendStatusDialog(int uid)
	{
		// Taps that arrive before the open animation finishes are ignored.
		if(!loadAnimationEnded)return;
		friendUid = uid;
		unloadAnimationCompleted = OnUnloadAnimationCompletedFriendStatus;
		Global.SceneManager.CloseDialog(this);
	}

	private IEnumerator OnUnloadAnimationCompletedShowFriendLetterSendEffect()
	{
		ControllerRequest cReq = new ControllerRequest();
		// The callback key is set only when a callback exists.
		if(callback != null)
		{
			cReq.Set("Callback", callback);
		}

		Global.SceneManager.InstantiateDialog(thanksLetterSendEffectPrefab.gameObject, cReq);
		Global.History.PopDialogStack();
		yield return StartCoroutine(base.OnUnloadAnimationCompleted());
	}

	private IEnumerator OnUnloadAnimationCompletedFriendStatus()
	{
		Global.SceneManager.InstantiateDialog(statusDialog.gameObject, ControllerRequest.Create("Uid", friendUid));
		yield return 0;
	}
	
	private IEnumerator TestLoad()
	{
		yield return StartCoroutine(service.RequestHelpHistory());
		Dispatcher.Set("Helpers", service.HelpHistory.helpers);
		Dispatcher.Set("Total", service.HelpHistory.total);
	}
}

}
