/*
 * Web view dialog whose page path SetActionPath sets to /webview/law/ followed by the given
 * action; the base class does the loading.
 */
using System.Collections;
using App.Controller;
using UnityEngine;
using App.Model.Shop;
using App.Controller.Common;

namespace App.Controller.Shop
{
	public class ShopLawController : WebViewDialogController
	{
		public override IEnumerator OnLoad (ControllerRequest request)
		{
			yield return StartCoroutine(base.OnLoad(request));
		}
		
		public void SetActionPath(string action){
			path = "/webview/law/" + action;
		}
	}
}
