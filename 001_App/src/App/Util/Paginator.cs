/*
 * Collects items from successive server pages into items; total and perpage give the number of
 * pages. page records how far loading has got and changes only through Init, and IsLast compares
 * it with LastPage.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace App.Util
{
	/// <summary>
	/// サーバーからページごとに受け取ったモデルを溜めておくリスト。total は全件数
	/// </summary>
	public class Paginator<T> : IPaginator
	{
		public List<T> items = new List<T>();
		public int total { get; set; }
		public int perpage = 10;

		// 読み込み済みの最後のページ（1始まり）
		protected int page = 1;

		public void Init(int page, int perpage)
		{
			this.page = page;
			this.perpage = perpage;
		}

		public IList GetList()
		{
			return items;
		}

		/// <summary>
		/// 全件数から求めた最後のページ。例えば total 25、perpage 10 なら 3
		/// </summary>
		public int LastPage()
		{
			// A perpage of zero or less counts as a single page instead of dividing by zero.
			if (perpage <= 0) {
				return 1;
			}
			// Rounds up, and an empty list still has one page.
			return Math.Max(1, (total + perpage - 1) / perpage);
		}

		public bool IsLast()
		{
			return page >= LastPage();
		}

		public void AddList(List<T> list)
		{
			if (list != null) {
				items.AddRange(list);
			}
		}

		/// <summary>
		/// match が返す条件に合うものが既にあれば置き換え、なければ末尾に足す
		/// </summary>
		public void AddList(List<T> list, Func<T, Predicate<T>> match)
		{
			if (list == null) {
				return;
			}
			foreach (T item in list) {
				// Each incoming item is matched only against items, and items grows as the loop
				// adds to it, so duplicates within one incoming list also collapse into one entry.
				int index = items.FindIndex(match(item));
				if (index >= 0) {
					items[index] = item;
				} else {
					items.Add(item);
				}
			}
		}

		public void Clear()
		{
			items.Clear();
		}
	}
}
