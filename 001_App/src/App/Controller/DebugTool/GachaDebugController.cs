/*
 * Debug page that draws a gacha result for a chosen gacha ID, gender and content index. It checks
 * the three inputs and shows an alert for the first missing one. It then waits for
 * DebugGachaService's result, runs the lot animation dialog with the result's content, and finally
 * opens the result dialog modally, each step waiting for the one before.
 */
using App.Controller.DebugTool;
using App.Controller.Gacha;
using App.Model;
using App.Service;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace App.Controller.DebugTool
{
	/// <summary>
	/// デバッグ用のガチャ実行ページコントローラ
	/// </summary>
	public class GachaDebugController : SceneController
	{
		public App.Controller.Gacha.GachaLotAnimationController animationDialog;
		public App.Controller.Gacha.GachaResultController resultDialog;
		public AlertDialogController alertDialog;

		public UIInput gachaId;
		public UIInput gender;
		public UIInput contentIndex;

		/// <summary>
		/// Created with the controller and reused for every draw, so gachaResult holds the latest
		/// result.
		/// </summary>
		App.Service.DebugGachaService service = new App.Service.DebugGachaService();
		
		public override IEnumerator OnLoad(ControllerRequest request)
		{
			yield break;
		}

		IEnumerator OnGacha()
		{
			// Checks run in order and only the first missing field is reported.
			string error = string.Empty;
			if (string.IsNullOrEmpty(gachaId.value))
			{
				error = "gacha id is required.";
			} else if (string.IsNullOrEmpty(gender.value))
			{
			    error = "gender is required.";
			} else if (string.IsNullOrEmpty(contentIndex.value))
			{
			    error = "content index is required.";
			}

			if (!string.IsNullOrEmpty(error))
			{
				Global.SceneManager.InstantiateDialog(alertDialog.gameObject, ControllerRequest.Create("Text", error));
				yield break;
			}
	
			yield return StartCoroutine(service.RequestResult(gachaId.value, gender.value, contentIndex.value));

			// The animation gets only the content, while the result dialog below gets the whole
			// result.
			yield return StartCoroutine(Global.SceneManager.LoadDialogModel(animationDialog, ControllerRequest.Create("GachaCollection", service.gachaResult.content)));
			yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(resultDialog.gameObject, ControllerRequest.Create("GachaResult", service.gachaResult)));
		}
	}
} // end namespace
