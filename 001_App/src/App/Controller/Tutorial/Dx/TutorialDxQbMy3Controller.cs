/*
 * Third Qb My-scene step with no tutorial name; it publishes the player's avatar under MyAvatar
 * before running the shared Qb load.
 */
using UnityEngine;
using System.Collections;
using App.Model;
using App.View;
using App.View.Common;
using App.View.Common.Bind;
using App.Controller.Common;

namespace App.Controller.Tutorial.Dx
{
	public class TutorialDxQbMy3Controller : TutorialDxQbMyControllerBase 
	{
		#region 初期化
		public override IEnumerator OnLoad (ControllerRequest request)
		{
			// 着せ替欄にバージョンアップ前の着替えデータを表示させるため
			dispatcher.Set("MyAvatar", Global.UserService.OwnUser.avatar);
			
			yield return StartCoroutine(base.OnLoad(request));
		}
		#endregion

		#region 抽象メソッド実装
		protected override string GetTutorial ()
		{
			return string.Empty;
		}
		#endregion
	}
}
