/*
 * When triggered, loads the assigned dialog through the scene manager.
 */
using UnityEngine;
using App.Controller;

namespace App.View.Common.Button
{
	public class LoadDialogButton : LoadButtonBase
	{
		public DialogController dialog;

		protected override void Execute ()
		{
			Global.SceneManager.LoadDialog (dialog);
		}
	}
}
