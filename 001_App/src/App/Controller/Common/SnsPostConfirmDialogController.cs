/*
 * Confirms a message and posts it to the social provider named in the request, connecting the
 * account first when needed. OnLoad fills the view and waits for the manager's connection check.
 * OnPost then posts at once, or adds the provider and posts from its success callback. Results end
 * either in a callback followed by a close or in an alert dialog.
 */
using System;
using System.Collections;
using UnityEngine;
using App.Util;
using Util;
namespace App.Controller.Common {
public class SnsPostConfirmDialogController : DialogController {
	[SerializeField]
	private AlertDialogController alertDialog;

	[SerializeField]
	private UIInputCustom input;

	private SNSManager manager;
	private Action onSuccess;
	private string provider, providerName;
	/// <summary>
	/// True while a post attempt belongs to an active dialog; OnDisable clears it so a late
	/// connection failure shows no alert.
	/// </summary>
	private bool isPosting;
	
	public override IEnumerator OnLoad(ControllerRequest request) {
		isBack = true;
		manager = SySingleton<App.Util.SNSManager>.GetInstance();
		onSuccess = request.Get<Action>("OnSuccess");
		provider = request.Get<string>("Provider");
		providerName = StringHelper.UpperToFirst(provider);
		// Whether the message can be edited comes from the request; OnUnload turns the field off
		// again.
		input.enabled = request.Get<bool>("IsEditable");
		Dispatcher.Set("Provider", provider);
		Dispatcher.Set("ProviderName", providerName);
		Dispatcher.Set("Message", request.Get<string>("Message"));
		Dispatcher.Notify();
		yield return StartCoroutine(manager.ConnectedProvider(provider));
	}

	public override IEnumerator OnUnload() {
		input.enabled = false;
		yield break;
	}

	private void LoadAlertDialog(string message) {
		Global.SceneManager.InstantiateDialog(alertDialog.gameObject, ControllerRequest.Create(new object[]{ "Text", message }));
	}

	private void OnDisable() {
		isPosting = false;
	}

	private void OnPost() {
		isPosting = true;
		if(manager.IsConnected(provider)) {
			manager.PostMessage(input.value, provider, OnSuccess, OnError);
		} else {
			manager.Add(provider,
				(model) => {
					manager.PostMessage(input.value, provider, OnSuccess, OnError);
				},(error) => {
					if(isPosting) {
						LoadAlertDialog(string.Format(Localization.instance.Get("SnsPostAlertDialog_Alert_Format_ConnectFailed"), providerName));
					}
				}
			);
		}
	}

	private void OnSuccess(Sollevik.Model model) {
		// With a caller callback the dialog calls it and closes; without one it stays open and
		// shows a success alert.
		if(onSuccess != null) {
			onSuccess();
			Global.SceneManager.CloseDialog(this);
		} else {
			LoadAlertDialog(string.Format(Localization.instance.Get("SnsPostAlertDialog_Alert_Format_PostSuccess"), providerName));
		}
	}

	private void OnError(Sollevik.Error error) {
		LoadAlertDialog(string.Format(Localization.instance.Get("SnsPostAlertDialog_Alert_Format_PostFailed"), providerName));
	}
}
}
