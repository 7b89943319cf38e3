/*
 * Fills in the optional title box of a web-view dialog from the request's "Title" and "Path"
 * values and then hands control to the base web-view loader. Path is stored before the base OnLoad
 * runs, so the base class sees it. An empty or missing title hides the box and leaves its text
 * unchanged.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using App.View.Common;
using App.Util;
using Sy;
using App.Model;

namespace App.Controller.Common
{
		public class CommonWebViewDialogController : WebViewDialogController
		{

				// 上部タブ右の小さな箱
				[SerializeField]
				protected GameObject titleObj;

				/// <summary>
				/// 上部タブ右の小さな箱の中の文字
				/// </summary>
				[SerializeField]
				protected TextView titleText;

				public override IEnumerator OnLoad (ControllerRequest request)
				{
			
						string title = request.Get<string> ("Title");
						path = request.Get<string> ("Path");
			

						// タイトルの有無をセット
						bool hasTitle = !string.IsNullOrEmpty (title);

						if (titleObj != null) {
								titleObj.SetActive (hasTitle);
						}

						if (hasTitle) {
								this.titleText.text = title;
						}

						yield return StartCoroutine (base.OnLoad (request));
				}
		}
}
