/*
 * Confirmation dialog before a deletion. It shows a shortened message, and optionally a
 * bulletin-board stamp, with OK and Cancel buttons that run the delegates set through
 * InitializeActionDelegate. OnLoad runs the base load, resets the view, shows the message when it
 * is non-empty, and shows the stamp with a wider frame margin when isStamp is set and a comment is
 * given. Each button records the result, runs its action, resets the view and closes the dialog.
 */
using UnityEngine;
using System.Collections;
using Sy;
using App.Model;
using App.Service;

namespace App.Controller {

	/// <summary>
	/// 削除確認用ダイアログ
	/// </summary>
	public class DeleteAlertDialogController : AlertDialogController {

		/// <summary>
		/// 対象メッセージ
		/// </summary>
		[SerializeField]
		protected View.Common.TextView MessageText;

		/// <summary>
		/// 枠
		/// </summary>
		[SerializeField]
		protected View.Common.FrameStretcher frame;

		/// <summary>
		/// スタンプのView
		/// </summary>
		[SerializeField]
		protected BbsStampView stampView;

		/// <summary>
		/// テクスチャのView
		/// </summary>
		[SerializeField]
		protected GameObject stampTexture; 

		/// <summary>
		/// OKボタンが押された時のアクション
		/// </summary>
		protected System.Action okButtonAction;

		/// <summary>
		/// Cancelボタンが押された時のアクション
		/// </summary>
		protected System.Action cancelButtonAction;

		/// <summary>
		/// OKボタンを押したかどうかのフラグ
		/// </summary>
		protected bool ok;

		public override IEnumerator OnLoad(ControllerRequest request) {
			// The base load runs first so that the settings below override anything it sets.
			yield return StartCoroutine(base.OnLoad(request));

			string message = request.Get<string>("Message");
			bool isStamp   = request.Get<bool>("isStamp");
            // The comment is used only when isStamp is also true.
            BbsComment data = request.Get<BbsComment>("Comment");


            // Clears the previous message and stamp so a reused dialog starts empty.
            _initMessage();
            if (!string.IsNullOrEmpty(message))
			{
				// 文字のサイズを調整
                MessageText.text = global::Util.StringHelper.TruncateString(message, 15);
				this.MessageText.gameObject.SetActive(true);
			}
			else
			{
				this.MessageText.gameObject.SetActive(false);
			}
            if (isStamp && data != null)
            {
                // The frame margin is 200 when a stamp is shown and 50 without one.
                frame.margin = 200;
                this.stampView.gameObject.SetActive(true);
				this.stampTexture.SetActive (true);
                this.stampView.UpdateStamp(this, data);
			}
			else
			{
				frame.margin = 50;
				this.stampView.gameObject.SetActive(false);
				this.stampTexture.SetActive(false);
			}

            Debug.Log("activeself");
            Debug.Log(this.stampView.gameObject.activeSelf);
            Debug.Log(this.MessageText.gameObject.activeSelf);

            yield break;
		}


        /// <summary>
        /// メッセージ初期化処理
        /// </summary>
		private void _initMessage()
		{
			this.MessageText.text = null;
			this.stampView.gameObject.SetActive(false);
			this.MessageText.gameObject.SetActive(false);
			this.stampTexture.SetActive(false);
		}


		/// <summary>
		/// OKボタンアクションの初期化
		/// </summary>
		public void InitializeActionDelegate(System.Action okButtonAction, System.Action cancelButtonAction) {
			this.okButtonAction = okButtonAction;
			this.cancelButtonAction = cancelButtonAction;
		}

		/// <summary>
		/// OKボタンを押した
		/// </summary>
		public void Ok() {
			// ok is set before the action runs, so the action can already read IsOk.
			this.ok = true;
			if (this.okButtonAction != null) {
				this.okButtonAction ();
			}
			// The view is reset before CloseDialog so it does not keep the old message or stamp.
			_initMessage();
			Global.SceneManager.CloseDialog(this);
		}

		/// <summary>
		/// キャンセルボタンを押した
		/// </summary>
		public void Cancel() {
			this.ok = false;
			if (this.cancelButtonAction != null) {
				this.cancelButtonAction ();
			}
			_initMessage();
			Global.SceneManager.CloseDialog(this);
		}

		/// <summary>
		/// OKボタンを押して終了したかどうか
		/// </summary>
		public bool IsOk() {
			// Returns true only after OK; Cancel sets it back to false.
			return this.ok;
		}
	}
}
