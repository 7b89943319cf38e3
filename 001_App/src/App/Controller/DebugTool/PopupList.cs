/*
 * Draws an immediate-mode dropdown on each OnGUI call; the caller keeps the open state and the
 * selected index and passes both by ref.
 */
using System;
using UnityEngine;

namespace App.Controller.DebugTool
{
	/// <summary>
	/// OnGUI 用のポップアップリスト。ボタンで開閉し、開いている間はボタンの下に項目を並べる
	/// </summary>
	public static class PopupList
	{
		/// <summary>
		/// 項目が選ばれたフレームだけ true を返す。そのとき listEntry を更新してリストを閉じ、callback を呼ぶ
		/// </summary>
		public static bool List(Rect position, ref bool showList, ref int listEntry, GUIContent buttonContent, string[] list, GUIStyle listStyle, Action callback)
		{
			if (GUI.Button(position, buttonContent.text)) {
				showList = !showList;
			}
			if (!showList) {
				return false;
			}
			for (int i = 0; i < list.Length; i++) {
				// Items stack below the button at the button's size: with a height of 30, item 0
				// sits at y+30 and item 1 at y+60.
				Rect itemRect = new Rect(position.x, position.y + position.height * (i + 1), position.width, position.height);
				if (GUI.Button(itemRect, list[i], listStyle)) {
					listEntry = i;
					showList = false;
					// callback is called without a null check, so callers must pass one.
					callback();
					return true;
				}
			}
			return false;
		}
	}
}
