/*
 * Shows a message dialog that can close itself. OnLoad reads the message text and the auto-close
 * delay from the request and resets the elapsed time; Update adds each frame's delta and closes
 * the dialog once the elapsed time passes the delay.
 */
using System.Collections;
using App.View.Common;
using UnityEngine;

namespace App.Controller.Floor
{
	/// <summary>
	/// コミネタ来訪間隔メッセージダイアログのコントローラ
	/// </summary>
	public class GourmetwriterMsgDialogController : DialogController
	{
		/// <summary>
		/// UI：メッセージ表示部分
		/// </summary>
		public TextView msgView;

		/// <summary>
		/// 閉じるまでの秒数
		/// </summary>
		protected float autoCloseTime = 0;

		/// <summary>
		/// 計時変数
		/// </summary>
		protected float passingTime = 0;

		/// <summary>
		/// ロード時イベント
		/// </summary>
		/// <param name="request">コントローラーリクエスト</param>
		/// <returns>IEnumerator</returns>
		public override IEnumerator OnLoad(ControllerRequest request)
		{
			yield return StartCoroutine(base.OnLoad(request));

			msgView.text = request.Get<string>("Msg");
			autoCloseTime = request.Get<float>("AutoCloseTime");
			passingTime = 0;
		}

		/// <summary>
		/// 毎フレーム処理
		/// </summary>
		private void Update()
		{
			this.passingTime += Time.deltaTime;
			// A delay below 0.0001 turns auto-close off, e.g. a delay of 3 closes on the first
			// frame after 3 seconds, while 0 never closes on its own.
			if ((this.gameObject.activeSelf) && (autoCloseTime >= 0.0001f) && (passingTime > autoCloseTime)) {
				this.passingTime = 0f;
				// Both values are zeroed before closing, which disables auto-close so CloseDialog
				// is not requested again on later frames.
				this.autoCloseTime = 0f;
				Global.SceneManager.CloseDialog(this);
			}
		}
	}
}
