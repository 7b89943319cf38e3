/*
 * Contact dialog. OnLoad keeps the back flag and loads InquiryService data. TransitionFaq closes
 * this dialog and opens the FAQ dialog with the FaqList entry keyed 80000, after the close
 * animation ends. RequestMail opens a mailto URL built from the inquiry registered for a category,
 * with device details added to the body.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using Quaternion = UnityEngine.Quaternion;
using Vector3 = UnityEngine.Vector3;
using UnityEngine;

using App;
using App.Model;
using App.Util;
using App.View;
using App.View.Common;
using App.View.Common.Bind;
using App.Service;
using App.Controller;
using App.Controller.Common;

namespace App.Controller
{
	/// <summary>
	/// お問い合わせコントローラー
	/// </summary>
	public class InquiryController : DialogController 
	{
		// FAQ
		[SerializeField]
		protected FaqController faqDialog;

		// 読み込み処理
		public override IEnumerator OnLoad (ControllerRequest request) {
			// 戻りフラグの取得
			if (request.Get<bool>("IsBack")){
				// The flag is only ever set here, never cleared.
				isBack = true;
			}
			yield return StartCoroutine(InquiryService.instance.RequestLoad());
		}

		// ページ遷移
		public void TransitionFaq()
		{
			// The callback must be assigned before CloseDialog so that it runs when the close
			// animation completes.
			this.unloadAnimationCompleted = OnUnloadAnimationCompletedTransitionFaq;
			Global.SceneManager.CloseDialog(this);
		}

		// 通常アニメーション時
		IEnumerator OnUnloadAnimationCompletedTransitionFaq()
		{
			// FAQのダイアログを呼び出す
			yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(faqDialog.gameObject, ControllerRequest.Create(
				"Faq", FaqService.instance.FaqList[80000]
			)));
		}

		// 通常アニメーション時
		IEnumerator OnUnloadAnimationCompletedSelf()
		{
			// FAQのダイアログを呼び出す
			yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(faqDialog.gameObject, null));
		}

		// メーラーの起動
		public void RequestMail(string category)
		{
			// 登録されたカテゴリのみ、メール起動
			if (!InquiryService.instance.InquiryList.ContainsKey(category)){
				// An unregistered category returns quietly and opens no mailer.
				return;
			}

			Model.Inquiry inquiry = InquiryService.instance.InquiryList[category];
			// Device model, platform and OS version are joined by spaces and appended straight
			// after the inquiry body, with no separator between them.
			string msg = string.Format("{0} {1} {2}", Device.DeviceModel, Sy.SyDevice.GetPlatform(), Device.OSVersion);
			// Subject and body are escaped with Uri.EscapeUriString. The address is inserted as it
			// is.
			string mailTo = string.Format( "mailto:{0}?subject={1}&body={2}",
				inquiry.email, Uri.EscapeUriString(inquiry.subject), Uri.EscapeUriString(inquiry.body + msg));
			Application.OpenURL( mailTo );
		}
	}
}
