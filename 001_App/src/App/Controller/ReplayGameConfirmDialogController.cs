using UnityEngine;
using App.Util;

namespace App.Controller
{
	/// <summary>
	/// ゲーム再起動確認ダイアログコントローラ.
	/// </summary>
	public class ReplayGameConfirmDialogController : DialogController
	{
		#region 関数
		
		/// <summary>
		/// 終了.
		/// </summary>
		public void Quit()
		{
			// Application.Quit has no effect in the editor.
			Application.Quit ();
		}

		/// <summary>
		/// 新規プレイ.
		/// </summary>
		public void New()
		{
			// Starting a new play here only closes the dialog.
			Global.SceneManager.CloseDialog (this);
		}

		#endregion
	}
}
