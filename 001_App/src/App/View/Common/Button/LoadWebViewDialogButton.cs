/*
 * When enabled, builds a MultiTransition from the WebViewDialog type name, Url and dialog, and
 * passes callback to its Load.
 */
using System;
using UnityEngine;
using App.Controller;

namespace App.View.Common.Button
{
	/// <summary>
	/// Urlを表示するWebViewダイアログを開くボタン。ダイアログを閉じたときにcallbackを呼ぶ
	/// </summary>
	public class LoadWebViewDialogButton : LoadButtonBase
	{
		public string Url;

		public WebViewDialogController dialog;

		public Action callback;

		protected override void Execute()
		{
			if (!IsEnabled()) {
				return;
			}
			new MultiTransition(MultiTransition.Type.WebViewDialog.ToString(), Url, null, dialog).Load(callback);
		}
	}
}
