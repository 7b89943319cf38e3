/*
 * Shows a dialog with a message from the load request and closes it once the time since load
 * passes the requested auto-close time. Delay and auto-close time also come from the request.
 */
using System;
using System.Collections;
using UnityEngine;
using App.View.Common;

namespace App.Controller.Floor {
	public class VisitorMsgDialogController : DialogController {

		public TextView msgView;

		protected float autoCloseTime;
		protected float passingTime;
		protected float delay;

		public VisitorMsgDialogController() {
		}
		#region implemented abstract members of DialogController

		public override IEnumerator OnLoad (ControllerRequest request)
		{
			yield return StartCoroutine (base.OnLoad (request));

			msgView.text = request.Get<String> ("Msg");
			autoCloseTime = request.Get<float> ("AutoCloseTime");
			delay = request.Get<float> ("DelayTime");

			passingTime = 0f;

		}

		#endregion

		void Update() {
			passingTime += Time.deltaTime;

			// An auto-close time below 0.0001 turns auto-closing off. With AutoCloseTime 3, the
			// dialog closes on the first active frame after more than 3 seconds.
			if ( this.gameObject.activeSelf && autoCloseTime >= 0.0001f && passingTime > autoCloseTime ) {
				passingTime = 0f;
				// Zeroing both values stops later frames from closing the dialog again until the
				// next load sets a new time.
				autoCloseTime = 0f;
				Global.SceneManager.CloseDialog(this);
			}
		}
	}
}
