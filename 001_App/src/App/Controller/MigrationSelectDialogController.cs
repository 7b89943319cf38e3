/*
 * Shows a message dialog with up to three buttons (left, right and center) whose labels and
 * callbacks come either from a ControllerRequest in OnLoad or from a dictionary passed to
 * InitializeButton. Both routes go through the same per-button setters. Each setter does nothing
 * when its label view is unassigned or its setting is null, which keeps the label and callback
 * that were already there. Pressing a button records which one was chosen and requests the
 * dialog's close. It then invokes that button's callback with this controller, so the callback can
 * read Selected to learn the choice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.View.Common;
using App.Util;

namespace App.Controller
{
	public class MigrationSelectDialogController : DialogController
	{
		#region Variable.
		/// <summary>選択されたボタンの列挙型.</summary>
		public enum SelectedButton
		{
			Left,
			Right,
			Center,
		}

		/// <summary>メッセージ表示文字列（request key）.</summary>
		public const string DETAIL_TEXT_NAME = "Text";

		/// <summary>左ボタン識別用キー(Dialogで使用する).</summary>
		public const string BUTTON_LEFT_NAME = "LeftButton";

		/// <summary>右ボタン識別用キー(Dialogで使用する).</summary>
		public const string BUTTON_RIGHT_NAME = "RightButton";

		/// <summary>中央ボタン識別用キー(Dialogで使用する).</summary>
		public const string BUTTON_CENTER_NAME = "CenterButton";
		#endregion

		#region Local.
		/// <summary>左ボタン押下イベント.</summary>
		protected Action<object> leftAction;

		/// <summary>右ボタン押下イベント.</summary>
		protected Action<object> rightAction;

		/// <summary>中央ボタン押下イベント.</summary>
		protected Action<object> centerAction;

		/// <summary>選択されたボタン.</summary>
		protected SelectedButton selectedButton;
		#endregion

		#region UnityInspector.
		[SerializeField]
		protected TextView confirmText = null;

		[SerializeField]
		protected TextView leftText = null;

		[SerializeField]
		protected TextView rightText = null;

		[SerializeField]
		protected TextView centerText = null;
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
				string text = request.Get<string> (DETAIL_TEXT_NAME);
				confirmText.text = text != null ? text : string.Empty;
			}

			//左ボタン設定.
			setLeftButton(request.Get<ButtonSetting>(BUTTON_LEFT_NAME));

			//右ボタン設定.
			setRightButton(request.Get<ButtonSetting>(BUTTON_RIGHT_NAME));

			//中央ボタン設定.
			setCenterButton(request.Get<ButtonSetting>(BUTTON_CENTER_NAME));

			// OnLoad waits one fixed-update step before it finishes.
			yield return new WaitForFixedUpdate();
		}

		/// <summary>
		/// ダイアログのボタンを初期化.
		/// </summary>
		/// <param name="settings">ボタン設定情報.</param>
		public void InitializeButton(Dictionary<string, ButtonSetting> settings){
			// Keys other than the three BUTTON_ constants are ignored. A dictionary holds each key
			// once, so each button is set at most once per call. Calling this after OnLoad
			// overwrites whatever OnLoad set.
			foreach (KeyValuePair<string, ButtonSetting> kvp in settings) {
				switch (kvp.Key) {
				case BUTTON_LEFT_NAME:
					this.setLeftButton (kvp.Value);
					break;
				case BUTTON_RIGHT_NAME:
					this.setRightButton (kvp.Value);
					break;
				case BUTTON_CENTER_NAME:
					this.setCenterButton (kvp.Value);
					break;
				}
			}
		}

		/// <summary>
		/// 左ボタンの設定.
		/// </summary>
		protected void setLeftButton(ButtonSetting setting)
		{
			// A null setting keeps the previous label and callback instead of clearing them, so a
			// button without a setting keeps its inspector text.
			if (leftText == null || setting == null) {
				return;
			}

			leftText.text = setting.ButtonText != null ? setting.ButtonText : string.Empty;
			leftAction = setting.ButtonAction;
		}

		/// <summary>
		/// 右ボタンの設定.
		/// </summary>
		protected void setRightButton(ButtonSetting setting)
		{
			if (rightText == null || setting == null) {
				return;
			}

			rightText.text = setting.ButtonText != null ? setting.ButtonText : string.Empty;
			rightAction = setting.ButtonAction;
		}

		/// <summary>
		/// 中央ボタンの設定.
		/// </summary>
		protected void setCenterButton(ButtonSetting setting)
		{
			if (centerText == null || setting == null) {
				return;
			}

			centerText.text = setting.ButtonText != null ? setting.ButtonText : string.Empty;
			centerAction = setting.ButtonAction;
		}

		/// <summary>
		/// 確認左ボタン押下時.
		/// </summary>
		public void Left()
		{
			selectedButton = SelectedButton.Left;
			// The close request is issued before the callback runs, and selectedButton is already
			// updated by then.
			Global.SceneManager.CloseDialog(this);
			if (leftAction != null){
				leftAction(this);
			}
		}

		/// <summary>
		/// 確認右ボタン押下時.
		/// </summary>
		public void Right()
		{
			selectedButton = SelectedButton.Right;
			Global.SceneManager.CloseDialog(this);
			if (rightAction != null){
				rightAction(this);
			}
		}

		/// <summary>
		/// 確認中央ボタン押下時.
		/// </summary>
		public void Center()
		{
			selectedButton = SelectedButton.Center;
			Global.SceneManager.CloseDialog(this);
			if (centerAction != null){
				centerAction(this);
			}
		}

		/// <summary>
		/// 最後に選択されたボタン.
		/// </summary>
		public SelectedButton Selected
		{
			// Before any button is pressed this returns Left, the enum's default value.
			get{ return selectedButton; }
		}
		#endregion
	}
}
