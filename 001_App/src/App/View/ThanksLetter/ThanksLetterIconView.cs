/*
 * Opens the thanks-letter dialog when the icon button fires. If the icon reports unread content,
 * the opening effect dialog is shown modally and awaited first. The dialog gets an OnClose
 * callback that refreshes the present list after a title level-up and reports the closing of an
 * unread letter to MyController; both actions can run. The icon is reset to status 0 right after
 * the dialog is created, without waiting for it to close.
 */
using App.Controller;
using App.Controller.My;
using App.Controller.ThanksLetter;
using App.Model.Myrstn;
using App.View.Common.Button;
using App.View.My.MyIcon;
using System.Collections;
using UnityEngine;

namespace App.View.ThanksLetter
{
	public class ThanksLetterIconView : TriggerButton
	{
		[SerializeField]
		private ThanksLetterOpenEffectDialogController openEffect;

		[SerializeField]
		private ThanksLetterDialogController dialog;

		[SerializeField]
		private MyIconThanksLetterView myIconView;

		protected override void Execute()
		{
			StartCoroutine(ExecuteRoutine());
		}

		protected IEnumerator ExecuteRoutine()
		{
			// チケットへの演出が未読なら
			if(myIconView.HasUnread()) {
				// 開始時演出表示
				yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(openEffect.gameObject));
			}

			System.Action<App.Model.ThanksLetter.Accept> onClose = delegate (App.Model.ThanksLetter.Accept accept)
			{
				var myController = GetController<MyController>();
				if(accept.isTitleUpdate()) {
					// プレゼントBOX表示情報を再取得を依頼
					myController.UpdatePresentList();
				}
				if(accept.HasUnread()) {
					// チケットを閲覧したので
					myController.OnCloseThanksLetterDialog();
				}
			};

			// The callback is passed under the key "OnClose". InstantiateDialog is not awaited, so
			// the icon update below runs while the dialog is still open.
			Global.SceneManager.InstantiateDialog(
				this.dialog.gameObject,
				ControllerRequest.Create(
					new object[]
					{
						"OnClose", onClose
					}
				));
			
			// 演出情報は、0ならいらない演出を抑制するため
			myIconView.UpdateWidget(MyIconsStatus.Status.Create(0));
		}
	}
}
