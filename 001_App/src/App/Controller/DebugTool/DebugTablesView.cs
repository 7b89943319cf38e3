/*
 * Keeps a pool of DebugTableView rows in step with an array of tables. UpdateView first grows or
 * shrinks the pool so its size matches the array, then refreshes each row from the table at the
 * same index. PanelCloseAll reaches every row through the same list, so Awake must run before
 * either method is called.
 */
#region

using System;
using System.Collections.Generic;
using App.Model;
using App.Model.Floor;
using App.View;
using UnityEngine;

#endregion

namespace App.Controller.DebugTool
{
	public class DebugTablesView : ViewBase {
		[SerializeField]
		public DebugTableView tableView;
		[SerializeField]
		public GameObject prefab;
		protected List<DebugTableView> list;

		public override void Awake() {
			base.Awake();
			list = new List<DebugTableView>();
		}

		/// <summary>
		/// 渡されたデータをリストに反映していく
		/// </summary>
		/// <param name="tables"></param>
		public void UpdateView(Table[] tables) {
			// Example: with 3 rows and 5 tables, 2 prefab copies are added; with 5 rows and 2
			// tables, the last 3 are removed.
			if (list.Count < tables.Length) {
				var add = tables.Length - list.Count;
				for (var idx = 0; idx < add; idx++) {
					var go = Instantiate(prefab) as GameObject;
					go.transform.SetParent(gameObject.transform);
					go.transform.localScale = Vector3.one;
					go.SetActive(true);
					var tableView = go.GetComponent<DebugTableView>();
					list.Add(go.GetComponent<DebugTableView>());
				}
			}
			else if (list.Count > tables.Length) {

				//減らすとき
				while (list.Count > tables.Length) {
					int i = list.Count - 1;
					// Destroy only takes effect at the end of the frame, so the row is detached
					// first to take it out of the parent's hierarchy right away.
					list[i].transform.parent = null;
					Destroy(list[i].gameObject);
					list.RemoveAt(i);
				}
			}

			// After the resize, list.Count equals tables.Length, so every index here is in range.
			int idx2 = 0;
			foreach (DebugTableView view in list) {
				view.UpdateData(tables[idx2]);
				idx2++;
			}
		}

		/// <summary>
		/// 全テーブルの詳細ウィンドウを閉じる
		/// </summary>
		public void PanelCloseAll() {
			foreach (DebugTableView view in list) {
				view.PanelClose();
			}
		}

	}
}
