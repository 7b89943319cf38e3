/*
 * On click, closes the parent dialog through WebViewDialogController's own CloseDialog, and logs
 * an error when the dialog found is not of that type.
 */
using UnityEngine;
using App.Controller;

namespace App.View.Common.Button
{
	public class CloseWebViewDialogButton : CloseDialogButton
	{
		void OnClick ()
		{
			if( IsEnabled() == false )
			{
				return;
			}

			WebViewDialogController dialog = GetDialog () as WebViewDialogController;
			if (dialog == null) {
				Debug.LogError ("dialog is missing.");
				return;
			}
			dialog.CloseDialog ();
		}
	}
}
