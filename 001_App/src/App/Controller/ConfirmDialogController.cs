/*
 * Runs a two-button confirm dialog whose message, button labels and callbacks come from the
 * request or from the Initialize* methods. OnLoad only replaces what the request supplies, so
 * labels set in the prefab, and callbacks passed earlier through InitializeActionDelegate, remain
 * otherwise. Ok and Cancel record the choice, close the dialog through the scene manager and then
 * run their callback, so IsOk reports the last button pressed.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using App.View.Common;

namespace App.Controller
{
	public class ConfirmDialogController : DialogController
	{
		protected bool ok;

		[SerializeField]
		protected TextView confirmText;

		[SerializeField]
		protected TextView okButtonText;

		[SerializeField]
		protected TextView cancelButtonText;

		protected Action okButtonAction;

		protected Action cancelButtonAction;

		public override IEnumerator OnLoad (ControllerRequest request)
		{
			ok = false;
			string confirmStr = request.Get<string> ("Text");
			string okButtonText = request.Get<string> ("OKButtonText");
			string cancelButtonText = request.Get<string> ("CancelButtonText");
			Action paramOkButtonAction = request.Get<Action> ("OkButtonAction");
			Action paramCancelButtonAction = request.Get<Action> ("CancelButtonAction");
			
			// An empty or missing message leaves the prefab's text in place.
			if (!string.IsNullOrEmpty (confirmStr) && this.confirmText != null) {
				this.confirmText.text = confirmStr;
			}
			
			if (this.okButtonText != null) {
				// A null label keeps the current label, while an empty string still replaces it.
				this.okButtonText.text = okButtonText ?? this.okButtonText.text;
			}
			
			if (this.cancelButtonText != null) {
				this.cancelButtonText.text = cancelButtonText ?? this.cancelButtonText.text;
			}
			
			if (paramOkButtonAction != null) {
				this.okButtonAction = paramOkButtonAction;
			}
			
			if (paramCancelButtonAction != null) {
				this.cancelButtonAction = paramCancelButtonAction;
			}
			
			this.ok = false;
			yield return 0;
		}

		/// <summary>
		/// Both callbacks are assigned as given, so passing null clears one.
		/// </summary>
		public void InitializeActionDelegate (Action okButtonAction, Action cancelButtonAction)
		{
			this.okButtonAction = okButtonAction;
			this.cancelButtonAction = cancelButtonAction;
		}
		
		public void InitializeButtonText (string okButtonText, string cancelButtonText)
		{
			this.okButtonText.text = okButtonText;
			this.cancelButtonText.text = cancelButtonText;
		}

		public void Ok ()
		{
			this.ok = true;
			// The dialog is closed before the callback runs, so a callback that opens another
			// dialog does so after this one is gone.
			Global.SceneManager.CloseDialog (this);
			if (this.okButtonAction != null) {
				this.okButtonAction ();
			}
		}

		public void Cancel ()
		{
			this.ok = false;
			Global.SceneManager.CloseDialog (this);
			if (this.cancelButtonAction != null) {
				this.cancelButtonAction ();
			}
		}
		
		public bool IsOk ()
		{
			return this.ok;
		}
	}
}
