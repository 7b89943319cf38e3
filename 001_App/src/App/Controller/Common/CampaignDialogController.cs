/*
 * Opens the campaign page in a web view dialog with fixed margins, using a default path when the
 * request has no Url.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using App.Service;                                  // TopService用
using App.Model;                                    // ページング用
using App.Controller;

namespace App.Controller.Common
{
	// キャンペーンポップアップウィンドウ
	public class CampaignDialogController : WebViewDialogController
	{
		//場面に合わせてこちらに修正
		public DialogController confirmDialog;

		public CampaignDialogController()
		{
			
		}

		/// <summary>
		/// Returns the assigned confirmDialog, or finds the first DialogController on this object
		/// or its children and caches it.
		/// </summary>
		protected DialogController DialogController
		{
			get
			{
				if (confirmDialog == null)
				{
					confirmDialog = gameObject.GetComponentInChildren<DialogController>();
				}
				return confirmDialog;
			}
		}

		protected override void SetMargins()
		{
			this.marginTop = 110;
			this.marginLeft = 35;
			this.marginRight = 35;
			this.marginBottom = 100;
			// The margins are set before the base call runs.
			base.SetMargins();
		}

		// コントローラのロード処理
		public override IEnumerator OnLoad(ControllerRequest request)
		{
			// urlを設定する。
			this.url = request.Get<string>("Url");
			// Only a null Url falls back to the default; an empty string is kept as given.
			if (this.url == null)
			{
				// デフォルト値を設定する
				this.url = "/webview/campaign/index";
			}
			this.path = url;

			yield return StartCoroutine (base.OnLoad(request));

			yield return 0;

		}




	}
}
