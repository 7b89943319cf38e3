/*
 * Login dialog whose Start waits one frame. Its guest-account and account-authorization click
 * handlers have empty bodies.
 */
using App.Controller;
using App.Model;
using App.Service;
using App.Util;
using Holoville.HOTween.Core;
using Sy;
using Sy.Util;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace App.Controller {
	public class LoginDialogController : DialogController
	{
		
		public override IEnumerator Start()
		{
            yield return 0;
		}

		public void OnClickCreateGuestAccount()
		{
		}

		public void OnClickAuthorizeWithAccount()
		{
		}
		
	}
}
