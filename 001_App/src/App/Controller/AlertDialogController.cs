/*
 * Sets up an alert dialog from the request: the text pivot, the message, the button label and the
 * button background type. The load coroutine then yields once and ends.
 */
using System;
using System.Collections;
using App.View.Common;
using UnityEngine;

namespace App.Controller
{
	public class AlertDialogController : DialogController
	{
		[SerializeField] protected TextView AlertText;
		[SerializeField] protected TextView buttonText;
		[SerializeField] protected ButtonBackground buttonBackground;

		protected string BUTTON_TEXT_DEFAULT = string.Empty;
		
		public AlertDialogController()
		{
		}

		public override IEnumerator OnLoad(ControllerRequest request)
		{
			isBack = request.Get<bool>("IsBack");

			// 表示するテキストの基準点を更新
			object pivotAsObjcet = request.Get<object>("TextPivot");
			// The pivot is changed only when the request carries a value; otherwise the label
			// keeps its current pivot.
			if (pivotAsObjcet != null)
			{
				// The value is read as object and goes through int before it is cast to the enum.
				UIWidget.Pivot pivot = (UIWidget.Pivot)(int)pivotAsObjcet;
				AlertText.pivot = pivot;
			}

			BUTTON_TEXT_DEFAULT = Localization.instance.Get("Common_Button_Confirm");

			// 表示するテキストを更新
			string alertStr = request.Get<string>("Text");

			// ボタンに表示するテキストを更新
			string buttonStr = request.Get<string>("ButtonText");

			// An empty or missing message leaves the label's current text in place.
			if (!string.IsNullOrEmpty(alertStr))
			{
				AlertText.text = alertStr;
			}
			
			if (buttonText != null)
			{
				// An empty or missing ButtonText falls back to the localized confirm label.
				buttonText.text = string.IsNullOrEmpty(buttonStr) ? Localization.instance.Get("Common_Button_Confirm") : buttonStr;
			}

			if (buttonBackground != null)
			{
				buttonBackground.ChangeBackground(request.Get<ButtonBackground.Type>("ButtonType"));
			}
			yield return 0;
		}
	}
}
