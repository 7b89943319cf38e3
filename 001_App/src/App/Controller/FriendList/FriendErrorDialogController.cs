/*
 * Shows the request's Message text, or the literal "undefined" when the request gives null.
 */
using System.Collections;
using App.Controller;
using UnityEngine;

namespace App.Controller.FriendList {
	public class FriendErrorDialogController : DialogController {
		[SerializeField]
		private UILabel message;

		public override IEnumerator OnLoad(ControllerRequest request) {
			this.message.text = request.Get<string> ("Message") ?? "undefined";
			yield return 0;
		}
	}
}
