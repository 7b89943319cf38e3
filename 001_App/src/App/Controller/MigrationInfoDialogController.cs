/*
 * Shows a one-button dialog whose message, button label, callback, button sprite and close
 * behaviour all come from the ControllerRequest read in OnLoad. OnLoad stores the callback and the
 * auto-close flag in fields that Ok later reads, so OnLoad must run before Ok for anything to
 * fire. Ok runs the callback first and then closes the dialog only when the flag was set.
 * CloseDialog closes it regardless of the flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.View.Common;
using App.Util;

namespace App.Controller
{
	public class MigrationInfoDialogController : DialogController
	{
		#region Variable.
		/// <summary>メッセージ表示文字列（request key）.</summary>
		public const string REQUEST_KEY_TEXT = "Text";

		/// <summary>ボタン設定情報（request key）.</summary>
		public const string REQUEST_KEY_BUTTON = "Button";

		/// <summary>ボタンの色（request key）.</summary>
		public const string REQUEST_KEY_COLOR = "Color";

		/// <summary>押下後クローズを行うか（request key）.</summary>
		public const string REQUEST_KEY_CLOSE = "Close";

		/// <summary>赤.</summary>
		public const string COLOR_RED = "btn_red";
		/// <summary>青.</summary>
		public const string COLOR_BLUE = "btn_blue";
		/// <summary>緑.</summary>
		public const string COLOR_GREEN = "btn_green";
		#endregion

		#region UnityInspector.
		[SerializeField]
		protected TextView confirmText = null;

		[SerializeField]
		protected TextView buttonText = null;

		[SerializeField]
		protected UISprite buttonSrpite = null;
		#endregion

		#region Local.
		/// <summary>確定ボタンイベント.</summary>
		protected Action<object> buttonAction;

		/// <summary>自動Close.</summary>
		protected bool autoClose;
		#endregion

		#region Function.
		/// <summary>
		/// ロード.
		/// </summary>
		/// <param name="request">リクエスト情報.</param>
		/// <returns>コルーチン.</returns>
		public override IEnumerator OnLoad (ControllerRequest request)
		{
			//確認テキスト設定.
			if (confirmText != null) {
				// A missing text value leaves the label empty rather than null.
				string text = request.Get<string> (REQUEST_KEY_TEXT);
				confirmText.text = text != null ? text : string.Empty;
			}

			//ボタン表示情報取得
			if (buttonText != null) {
				// The label and callback are read only when the label view is assigned; otherwise
				// buttonAction stays unset and Ok invokes nothing.
				ButtonSetting setting = request.Get<ButtonSetting> (REQUEST_KEY_BUTTON);
				buttonText.text = setting.ButtonText != null ? setting.ButtonText : string.Empty;
				buttonAction = setting.ButtonAction;
			}

			//ボタンの色変更
			string color = request.Get<string>(REQUEST_KEY_COLOR);
			// The sprite name is replaced only when a color is supplied, so otherwise the sprite
			// set in the inspector stays; the COLOR_ constants are the values meant for this key.
			if (buttonSrpite != null && color != null) {
				buttonSrpite.spriteName = color;
			}

			//ボタン押下後Closeフラグ
			autoClose = request.Get<bool> (REQUEST_KEY_CLOSE);

			// Loading completes in a single step with nothing to wait for.
			yield break;
		}

		/// <summary>
		/// 確認OKボタン押下時.
		/// </summary>
		public void Ok ()
		{
			if (buttonAction != null) {
				// The callback receives this controller and runs before any close request.
				buttonAction(this);
			}

			if (autoClose) {
				Global.SceneManager.CloseDialog(this);
			}
		}

		/// <summary>
		/// ダイアログClose.
		/// </summary>
		public void CloseDialog()
		{
			Global.SceneManager.CloseDialog (this);
		}
		#endregion
	}
}
