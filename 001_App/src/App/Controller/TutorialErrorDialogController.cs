/*
 * Dialog that shows the one label matching the request's ErrorType, or closes at once when the
 * type is None.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Controller;
using App.Model;
using App.View;
using App.View.Common;
using App.View.Common.Bind;
using App.Service;
using static App.Global;

namespace App.Controller
{
    /// <summary>
    /// エラーによってロード失敗したときのダイアログ
    /// </summary>
    public class TutorialErrorDialogController : DialogController
    {
		[SerializeField]
		protected TextView[] labels;

		#region 初期化
		public override IEnumerator OnLoad(ControllerRequest request)
		{
			var errorType = request.Get<TutorialErrorType>("ErrorType");
			if(errorType == TutorialErrorType.None)
			{
				SceneManager.CloseDialog(this);
				yield break;
			}
			
			foreach(var label in labels)
			{
				label.gameObject.SetActive(false);
			}
			
			// Labels are indexed by error value minus one: a value of 2 shows labels[1], after the
			// loop above hid every label.
			if(labels[(int)errorType - 1] != null){
				labels[(int)errorType-1].gameObject.SetActive(true);
				
			}
			yield return 0;
		}
		#endregion
    }
}
