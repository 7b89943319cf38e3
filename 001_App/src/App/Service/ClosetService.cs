/*
 * Builds one page of the user's closet items for a category and adds it to a shared paginator
 * without any server call. The coroutine ends at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using App.Model.ItemBox;
using App.Util;

namespace App.Service
{
	/// <summary>
	/// クローゼット（持っているアバターアイテム）の一覧
	/// </summary>
	public class ClosetService : ServiceBase
	{
		public Paginator<IBoxItem> closetPaginator { get; private set; }

		public ClosetService() : base()
		{
		}

		/// <summary>
		/// ユーザーのクローゼットからカテゴリの1ページを作ってclosetPaginatorに足す。categoryがnullなら全カテゴリ
		/// </summary>
		public IEnumerator RequestPaginator(int page, int perpage, string category = null)
		{
			if (closetPaginator == null) {
				closetPaginator = new Paginator<IBoxItem>();
			}
			List<IBoxItem> all = Global.UserClosetService.GetListByBook(category);
			closetPaginator.total = all.Count;
			int start = (page - 1) * perpage;
			// Out-of-range pages add nothing but still update total. With 25 items at 10 per page,
			// page 3 adds the last 5.
			if (start >= 0 && perpage > 0 && start < all.Count) {
				List<IBoxItem> list = all.GetRange(start, Math.Min(perpage, all.Count - start));
				// Each added item comes with a predicate matching entries that share its item_id.
				closetPaginator.AddList(list, item => new Predicate<IBoxItem>(o => o.item_id == item.item_id));
			}
			yield break;
		}
	}
}
