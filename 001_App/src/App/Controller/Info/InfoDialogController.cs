using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using App.Controller.Common;
using App.Service;
using App.View.Common.Bind;

namespace App.Controller.Info
{
	/// <summary>
	/// お知らせダイアログコントローラー
	/// </summary>
	public class InfoDialogController : NoticeDialogController
	{
		/// <summary>
		/// お知らせサービス
		/// </summary>
		protected InfoService infoService = new InfoService();

		/// <summary>
		/// リクエスト
		/// </summary>
		/// <param name="request">Request</param>
		public override IEnumerator OnLoad (ControllerRequest request)
		{
			// リストを要求する
			yield return StartCoroutine(infoService.RequestList());

			// The list is bound under "NoticeList", the key the base notice dialog binds to.
			Dispatcher.Set("NoticeList", infoService.InfoList);
			Dispatcher.Notify ();
		}

		/// <summary>
		/// ダイアログ終了時の処理
		/// </summary>
		/// <returns>The unload.</returns>
		public override IEnumerator OnUnload ()
		{
			// 遷移元特別対応無し
			yield return 0;
		}
	}
}
