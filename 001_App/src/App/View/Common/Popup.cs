/*
 * Both methods return null when no prefab is given; otherwise they instantiate the prefab as a
 * dialog through the scene manager, with the given parent, and return the new object.
 */
using System;
using UnityEngine;
using App.Controller;
using App.Model;
using App.Model.Common;
using App.Util;

namespace App.View.Common
{
	/// <summary>
	/// コンロやテーブルの上に出す小さなダイアログ（解放・時間短縮）を開く。
	/// ダイアログは parent の子になり、閉じたあとの結果は callback で受け取る
	/// </summary>
	public static class Popup
	{
		public static GameObject Unlock(GameObject parent, UnlockPopupDialogController prefab, Unlock unlock, Action<ModelBase> callback)
		{
			if (prefab == null) {
				return null;
			}
			// Inputs reach the dialog only under the request keys Unlock and Callback here, or Id,
			// Timer and Callback for TimeShort.
			ControllerRequest request = ControllerRequest.Create("Unlock", unlock, "Callback", callback);
			return Global.SceneManager.InstantiateDialog(prefab.gameObject, request, parent);
		}

		public static GameObject TimeShort(GameObject parent, TimeShortPopupDialogController prefab, int id, Timer timer, Action<ModelBase> callback)
		{
			if (prefab == null) {
				return null;
			}
			ControllerRequest request = ControllerRequest.Create("Id", id, "Timer", timer, "Callback", callback);
			return Global.SceneManager.InstantiateDialog(prefab.gameObject, request, parent);
		}
	}
}
