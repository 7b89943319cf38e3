/*
 * Close button for floor dialogs that, when enabled, first calls a FloorController method named in
 * the inspector by reflection and then unloads the dialog.
 */
using UnityEngine;
using App.View.Common.Button;

namespace App.View.Floor
{
	public class CloseFloorDialogButton : CloseDialogButton
	{
		// レイアウト変更のための通知変数
		public string the_name_of_before_close_dialog;

        void OnClick()
        {
            // Does nothing while the button is disabled.
            if (!IsEnabled())
            {
                return;
            }

            // ダイアログを閉じる前にやっておきたいコンロールを実施（UIの遷移のため）
            doBeforeCloseDialog();

            // Dialogで開いたViewを閉じて、Targetを消す
            dialog.Unload(false);

        }

        // ダイアログを閉じる前にdoBeforeCloseDialogを実行する
        private void doBeforeCloseDialog() {
            // Calls the parameterless method named by the_name_of_before_close_dialog on the
            // controller; a name FloorController lacks makes the call throw before the dialog
            // unloads.
            var methodName = typeof(App.Controller.Floor.FloorController).InvokeMember(
            	the_name_of_before_close_dialog,
                System.Reflection.BindingFlags.InvokeMethod,
                null,
                controller,
                null
            );
        }
	}
}
