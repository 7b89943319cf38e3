/*
 * Keeps the ListItemView objects it was given and lays them out under a UIGrid, or under itself
 * when no grid is set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App.View.Common
{
	/// <summary>
	/// ListItemView を並べるリスト。並べ方は UIGrid にまかせる
	/// </summary>
	public class ListView : ViewBase
	{
		[SerializeField]
		protected UIGrid grid;
		protected List<ListItemView> items = new List<ListItemView>();

		protected Transform ItemParent
		{
			get { return grid != null ? grid.transform : transform; }
		}

		/// <summary>
		/// 並んでいるアイテムを全部消す
		/// </summary>
		public void Clean()
		{
			foreach (ListItemView item in items) {
				if (item != null) {
					// Destroy takes effect later in the frame, while the list is emptied at once;
					// entries already destroyed elsewhere are skipped.
					Destroy(item.gameObject);
				}
			}
			items.Clear();
		}

		public void SetItem(ListItemView item)
		{
			// Reparenting keeps the item's world scale, so localScale is reset to one. The grid is
			// not repositioned here, so call RePosition after adding items.
			item.transform.parent = ItemParent;
			item.transform.localScale = Vector3.one;
			item.listView = this;
			items.Add(item);
		}

		public void RePosition()
		{
			if (grid != null) {
				grid.Reposition();
			}
		}

		public List<T> GetItems<T>() where T : ListItemView
		{
			List<T> result = new List<T>();
			foreach (ListItemView item in items) {
				T typed = item as T;
				if (typed != null) {
					result.Add(typed);
				}
			}
			return result;
		}
	}
}
