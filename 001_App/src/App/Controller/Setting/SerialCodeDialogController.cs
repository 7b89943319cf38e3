/*
 * Dialog for redeeming a serial code. OnLoad initialises the service with the serialized mode,
 * shows the Android-only objects only on Android, loads the localized alert texts and enables the
 * send button. OnClickSendButton rejects empty or placeholder input locally. Otherwise it sends
 * the code and maps the result to one alert message, re-enabling the button once that alert
 * finishes. OnClickChangeDialogButton replaces this dialog with another prefab.
 */
using UnityEngine;
using App.Service;
using System;
using System.Collections;
using System.Collections.Generic;
using App.View.Common;

namespace App.Controller.Setting
{
	public class SerialCodeDialogController : DialogController
	{
		/// <summary>
		/// These stay empty until OnLoad fills them from localization, so the send handler depends
		/// on OnLoad having run.
		/// </summary>
		protected string DEFAULT_TEXT;
		protected string ALERT_TEXT_INVALID;
		protected string ALERT_TEXT_REDEEM;
		protected string ALERT_TEXT_SUCCESS;
		protected string ALERT_TEXT_ACCEPTED;
		protected string ALERT_TEXT_EXPIRATION;

		[SerializeField]
		protected TextView inputText;
		[SerializeField]
		protected UIInputCustom input;
		[SerializeField]
		protected ButtonManagerView button;
		[SerializeField]
		protected FrameStretcher stretcher;
		[SerializeField]
		SerialCodeService.Mode mode = SerialCodeService.Mode.Default;
		[SerializeField]
		protected List<GameObject> showObjectsByAndroid = new List<GameObject>();
		[SerializeField]
		protected GameObject ChangeDialogPrefab;
		protected SerialCodeService service = new SerialCodeService();
		/// <summary>
		/// The same alert prefab shows every outcome; only the "Text" value differs.
		/// </summary>
		public  GameObject alertDialogPrefab;

		public override IEnumerator OnLoad(ControllerRequest request)
		{
			service.Init(mode);
			// The frame is resized after the objects are toggled so it fits the children that
			// remain visible. The whole step is skipped when the list is empty.
			if (showObjectsByAndroid.Count > 0) {
				// Android用のUIを表示制御
				var isAndroid = Application.platform == RuntimePlatform.Android;
				showObjectsByAndroid.ForEach (obj => obj.SetActive(isAndroid));
				stretcher.Resize ();
			}

			// Localize
			DEFAULT_TEXT = Localization.instance.Get("SettingMenuScene_SerialCodeDialog_Input_Default");
			ALERT_TEXT_INVALID = Localization.instance.Get("SettingMenuScene_SerialCodeDialog_Alert_Invalid");
			ALERT_TEXT_REDEEM = Localization.instance.Get("SettingMenuScene_SerialCodeDialog_Alert_Redeem");
			ALERT_TEXT_SUCCESS = Localization.instance.Get("SettingMenuScene_SerialCodeDialog_Alert_Success");
			ALERT_TEXT_ACCEPTED = Localization.instance.Get("SettingMenuScene_SerialCodeDialog_Alert_Accepted");
			ALERT_TEXT_EXPIRATION = Localization.instance.Get("SettingMenuScene_SerialCodeDialog_Alert_Expiration");
			button.Enable();
			yield break;
		}

		void Awake()
		{
		}

		public IEnumerator OnClickSendButton()
		{
			// The button stays disabled through the request and the alert. Every exit path
			// re-enables it only after the modal coroutine completes, which blocks double
			// submission.
			button.Disable();
			// Trimming makes whitespace-only input count as empty. Comparing with DEFAULT_TEXT
			// catches input that still equals the localized placeholder.
			var serialCode = inputText.text.Trim();
			if (serialCode == DEFAULT_TEXT || serialCode.Length == 0)
			{
				Action action = null;
				var reqAlert = ControllerRequest.Create("Text",  ALERT_TEXT_INVALID);
				yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(alertDialogPrefab, reqAlert, null, null, null));
				button.Enable();
				yield break;
			}

			yield return StartCoroutine(service.RequestInput(serialCode));
			var result = service.SerialCode;
			// A null result is treated as a failure and falls through to the invalid message.
			if (result == null || !result.IsSuccess())
			{
				string errorMsg = string.Empty;
				// The checks run in a fixed order (redeemed, accepted, expired) and the first
				// match wins. Anything else gets the generic invalid text.
				if (result != null && result.IsRedeem())
				{
					errorMsg = ALERT_TEXT_REDEEM;
				}
				else if (result != null && result.IsAccepted())
				{
					errorMsg = ALERT_TEXT_ACCEPTED;
				}
				else if (result != null && result.IsExpiration())
				{
					errorMsg = ALERT_TEXT_EXPIRATION;
				}
				else
				{
					errorMsg = ALERT_TEXT_INVALID;
				}
				
				Action action = null;
				var reqAlert = ControllerRequest.Create("Text", errorMsg);
				yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(alertDialogPrefab, reqAlert, null));
				button.Enable();
				yield break;
			}
			
			Action actionSuccess = null;
			var reqSuccess = ControllerRequest.Create("Text", ALERT_TEXT_SUCCESS);
			// Success is reached only when the result is non-null and reports success.
			yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(alertDialogPrefab, reqSuccess, null));
			button.Enable();
		}

		public void OnClickChangeDialogButton()
		{
			if (ChangeDialogPrefab != null) {
				// Closes this dialog and opens the other prefab under the same parent. With no
				// prefab assigned, the click does nothing.
				Global.SceneManager.CloseAndInstantiateDialog (this, ChangeDialogPrefab, null, transform.parent.gameObject);
			}
		}
	
	}

}
