/*
 * Base for share dialogs: picking a provider stores it, closes this dialog, and once the close
 * animation ends opens the post confirm dialog with the provider and message.
 */
using System.Collections;
using UnityEngine;
using Sollevik;
using App.Util;
namespace App.Controller.Common {
public abstract class SnsPostDialogController : DialogController {
	[SerializeField]
	private SnsPostConfirmDialogController postConfirmDialog;

	protected string provider, postMessage;

	protected override IEnumerator OnUnloadAnimationCompleted() {
		Global.SceneManager.InstantiateDialog(postConfirmDialog.gameObject, GetRequest());
		yield break;
	}

	protected virtual ControllerRequest GetRequest() {
		return ControllerRequest.Create(new object[] {
			"Provider", provider,
			"Message", postMessage
		});
	}

	protected virtual void OnShareTwitter() {
		LoadConfirmDialog("twitter");
	}

	private void LoadConfirmDialog(string provider) {
		// Plain assignment replaces any other handler, so only the confirm dialog opens after the
		// close.
		unloadAnimationCompleted = OnUnloadAnimationCompleted;
		this.provider = provider;
		Global.SceneManager.CloseDialog(this);
	}
}
}
