/*
 * Debug screen for adding or removing the user's diamonds through DebugDiamondService. Each
 * request's reported current diamond count is copied into the own user and published as
 * "CurrentDiamond". The header display is adjusted by the amount the service reports as added or
 * removed.
 */
using UnityEngine;
using System.Collections;
using App.Service;
using App.View.Navi;
using App.View.Common;

namespace App.Controller.DebugTool
{
	public class DebugToolDiamondController : SceneController
	{
		[SerializeField] protected TextView addNumText;
		[SerializeField] protected TextView reduceNumText;

		protected DebugDiamondService debugDiamondService;

		public override IEnumerator OnLoad(ControllerRequest request)
		{
			debugDiamondService = new DebugDiamondService ();
			yield return StartCoroutine(debugDiamondService.RequestGet());
			Global.UserService.OwnUser.diamond = debugDiamondService.diamonds.currentDiamond;
			Notify ();
		}

		//	ダイヤを追加
		public IEnumerator OnClickAddDiamond()
		{
			// Always requests an addition of 1; the message and header use the service's
			// addDiamond value, not this constant.
			yield return StartCoroutine(debugDiamondService.RequestAdd(1));
			Global.UserService.OwnUser.diamond = debugDiamondService.diamonds.currentDiamond;
			int addDiamond = debugDiamondService.diamonds.addDiamond;
			Dispatcher.Set("Message", addDiamond.ToString() + "個 プラスしました");
			Notify ();

			//	画面ヘッダのダイヤ情報を更新
			HeaderNavi.GetInstance().IncreaseDiamond(addDiamond);
		}
		
		//	ダイヤを減らす
		public IEnumerator OnClickReduceDiamond(string diamond)
		{
			int amount;
			// Null, empty or non-integer text shows an error message and stops before any request.
			if (string.IsNullOrEmpty(diamond) || !int.TryParse(diamond, out amount))
			{
				dispatcher.Set("Message", "６桁以内の数値で指定してください");
				dispatcher.Notify();
				yield break;
			}

			yield return StartCoroutine(debugDiamondService.RequestReduce(amount));
			Global.UserService.OwnUser.diamond = debugDiamondService.diamonds.currentDiamond;
			// Clears the reduce input only after a request has gone through.
			reduceNumText.text = string.Empty;
			int reduceDiamond = debugDiamondService.diamonds.reduceDiamond;
			Dispatcher.Set("Message", reduceDiamond.ToString() + "個 マイナスしました");
			Notify ();

			//	画面ヘッダのダイヤ情報を更新
			HeaderNavi.GetInstance().DecreaseDiamond(reduceDiamond);
		}

		private void Notify()
		{
			Dispatcher.Set("CurrentDiamond", debugDiamondService.diamonds.currentDiamond);
			Dispatcher.Notify();
		}
	}
}
