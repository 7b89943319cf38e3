/*
 * Shows the transfer code and password passed in the request as "Code" and "Password";
 * SettingInheritController opens it after a code is issued.
 */
using Sollevik;
using UnityEngine;
using System.Collections;
using App.View.Common;

namespace App.Controller.Setting
{
	public class SettingInheritConfirmController : DialogController
	{
		[SerializeField]
		private UILabel code;
		[SerializeField]
		private UILabel password;

		public override IEnumerator OnLoad (ControllerRequest request)
		{
			code.text = request.Get<string> ("Code");
			password.text = request.Get<string> ("Password");
			yield break;
		}
	}
}
