/*
 * When triggered, hands the assigned dialog's game object to the scene manager to instantiate;
 * does nothing when no dialog is assigned.
 */
using UnityEngine;
using App.Controller;

namespace App.View.Common.Button
{
	public class InstantiateDialogButton : LoadButtonBase
	{
		public DialogController dialog;

		protected override void Execute ()
		{
			if (dialog == null) {
				return;
			}
			Global.SceneManager.InstantiateDialog (dialog.gameObject);
		}
	}
}
