/*
 * Dialog that issues a transfer code protected by a password. The issue button is enabled only
 * while the password has 6 to 12 ASCII letters or digits. Pressing Enter re-validates and shows an
 * alert when invalid input has changed since the last Enter. On success it stores the code and
 * password in a request, clears the field and closes. unloadAnimationCompleted then opens the
 * confirm dialog after the close animation.
 */
using Sollevik;
using UnityEngine;
using System.Collections;
using App.Service;
using System.Text.RegularExpressions;
using App.View.Common;

namespace App.Controller.Setting
{
	public class SettingInheritController : DialogController
	{
		[SerializeField]
		SettingInheritConfirmController inheritConfirmDialog;
		[SerializeField]
		AlertDialogController alertDialog;
		[SerializeField]
		UIInputCustom password;
		[SerializeField]
		protected ButtonManagerView buttonManager;
	
		IInheritCodeService service;
		ControllerRequest request;
		bool isProcessing;
		string cachedPassword;

		Regex reg;
		
		public override IEnumerator OnLoad (ControllerRequest request)
		{
			isProcessing = false;
			
			// Matches any character other than an ASCII letter or digit, so a single such
			// character makes the password invalid.
			reg = new Regex ("[^0-9a-zA-Z]");
			
			unloadAnimationCompleted = null;
			if (string.IsNullOrEmpty (password.defaultText))
			{
				password.defaultText = Localization.instance.Get ("SettingMenuScene_InheritDialog_Placeholder_Password");
			}
			service = Sollevik.Service.GetService<Sollevik.IInheritCodeService> ();

			ButtonControl ();
			yield break;
		}
		
		bool ButtonControl ()
		{
			var isValid = IsValidatePassword ();
			
			if (isValid)
			{
				buttonManager.Enable ();
			}
			else
			{
				buttonManager.Disable ();
			}
			
			return isValid;
		}
		
		bool IsValidatePassword ()
		{
			var length = password.value.Length;
			// For example "abc12" (5 characters) fails here, "abc123" passes, and "abc 123" has a
			// valid length but fails on the space.
			if ((length < 6) || (length > 12))
			{
				return false;
			}
			
			return !reg.IsMatch (password.value);
		}
		
		IEnumerator LoadInheritConfirmDialog ()
		{
			StartCoroutine(OnUnloadAnimationCompleted());
			Global.SceneManager.InstantiateDialog (inheritConfirmDialog.gameObject, request);
			yield break;
		}
		
		public void OnKeyboardEnter ()
		{
			var isValid = ButtonControl ();
			// Comparing with cachedPassword stops the alert from repeating when Enter is pressed
			// again on the same invalid text.
			if (!isValid && cachedPassword != password.value)
			{
				Global.SceneManager.InstantiateDialog (alertDialog.gameObject,
				                                       ControllerRequest.Create ("Text",Localization.instance.Get ("SettingMenuScene_InheritDialog_Alert_Password")));
			}
			cachedPassword = password.value;
		}

		void OnIssueCode ()
		{
			// Guards against a second issue request while one is in flight; the flag is cleared
			// on the next load or when the request fails.
			if (isProcessing)
			{
				return;
			}
			isProcessing = true;
			
			buttonManager.Disable ();
			service.CreateWithPassword (password.value, OnSuccess, OnError);
		}

		void OnSuccess (InheritCode inheritCode)
		{
			unloadAnimationCompleted = LoadInheritConfirmDialog;
			// The password goes into the request before the field is cleared, so the confirm
			// dialog can still show it.
			request = ControllerRequest.Create ("Code", inheritCode.Code, 
			                                    "Password", password.value);
			password.value = string.Empty;
			cachedPassword = string.Empty;
			Global.SceneManager.CloseDialog (this);
		}
		
		void OnError (Error error)
		{
			isProcessing = false;
			// The button is restored according to the password's current validity, not simply
			// enabled.
			ButtonControl ();
		}
	}
}
