/*
 * Dialog for entering an invite code. OnSend rejects empty input with an alert. Otherwise it
 * disables the button and runs ReceiveRoutine. On success that closes the dialog and shows a
 * success alert after the close animation. On error it shows the service's message and re-enables
 * the button. The field is cleared on unload.
 */
using UnityEngine;
using System.Collections;
using App.View.Common;
using App.Service;

namespace App.Controller.Setting
{
	public class SettingInviteCodeDialogController : DialogController
	{
		[SerializeField]
		private AlertDialogController alertDialog;
		[SerializeField]
		private UIInputCustom input;
		[SerializeField]
		private ButtonManagerView buttonManager;
		
		CampaignInviteService service = new CampaignInviteService ();
		public override IEnumerator OnLoad (ControllerRequest request)
		{
			buttonManager.Enable();
			if (string.IsNullOrEmpty (input.defaultText))
			{
				input.defaultText = Localization.instance.Get ("SettingMenuScene_InviteCodeDialog_Placeholder_InviteCode");
			}
			yield break;
		}
		
		public override IEnumerator OnUnload ()
		{
			input.value = string.Empty;
			yield break;
		}
		
		private void LoadAlertDialog(string message) {
			Global.SceneManager.InstantiateDialog(alertDialog.gameObject, ControllerRequest.Create ("Text", message));
		}
		
		IEnumerator ReceiveRoutine (string code)
		{
			yield return StartCoroutine (service.RequestReceive (code));
			
			// On success the button stays disabled, because the dialog closes; OnLoad enables it
			// again on the next open.
			if (!service.hasError)
			{
				unloadAnimationCompleted = OnSuccess;
				Global.SceneManager.CloseDialog (this);
			}
			else
			{
				LoadAlertDialog(service.errorMessage);
				buttonManager.Enable();
			}
		}
		
		protected IEnumerator OnSuccess ()
		{
			// Runs the base completion coroutine as well as showing the success alert.
			StartCoroutine (OnUnloadAnimationCompleted ());
			LoadAlertDialog(Localization.instance.Get ("SettingMenuScene_InviteCodeDialog_Alert_Success"));
			yield break;
		}

		void OnSend ()
		{
			if (string.IsNullOrEmpty (input.value))
			{
				LoadAlertDialog(Localization.instance.Get("SettingMenuScene_InviteCodeDialog_Alert_Empty"));
				return;
			}
			buttonManager.Disable ();
			StartCoroutine (ReceiveRoutine (input.value));
		}
	}
}
