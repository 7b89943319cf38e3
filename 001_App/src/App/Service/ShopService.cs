/*
 * Fetches the shop home and pages of the item list, and posts purchases. List pages build up in
 * shopPaginator across calls, and an item that appears again is replaced in place. Nothing here
 * clears the paginator, so items from earlier filters remain until Clear is called. CheckAnyItem
 * queries the same list URL without touching the paginator. Each purchase sets ShopBuy to null
 * before posting, so null afterwards means no reply was parsed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using App.Model.Shop;
using App.Util;

namespace App.Service
{
	/// <summary>
	/// ショップのホーム・商品一覧・購入
	/// </summary>
	public class ShopService : ServiceBase
	{
		private static readonly string shopHomeUrl = ServerConfig.ServerApiUrl + "/shop/home";

		private class ResponseList
		{
			public int total;
			public List<ShopItem> list;
		}

		public ShopHome ShopHome { get; private set; }
		public ShopBuy ShopBuy { get; private set; }
		public Paginator<ShopItem> shopPaginator { get; private set; }

		public ShopService() : base()
		{
		}

		/// <summary>
		/// ショップトップの案内役とお知らせ状態
		/// </summary>
		public IEnumerator RequestHome()
		{
			HttpClient client = new HttpClient();
			yield return client.Execute(shopHomeUrl, null);
			ShopHome = client.GetResult<ShopHome>();
		}

		/// <summary>
		/// 商品一覧の1ページを取得してshopPaginatorに足す（同じ商品は置き換え）
		/// </summary>
		public IEnumerator RequestPaginateList(string type, int page, string genre, string category, string sale)
		{
			HttpClient client = new HttpClient();
			yield return client.Execute(ListUrl(type, page, genre, category, sale), null);
			ResponseList response = client.GetResult<ResponseList>();
			// Created on first use even when the request failed, so callers can bind to it after
			// any load.
			if (shopPaginator == null) {
				shopPaginator = new Paginator<ShopItem>();
			}
			if (response != null) {
				// Each page's figure overwrites total, which LastPage uses to count pages.
				shopPaginator.total = response.total;
				// Items are matched by type and itemId: an item already at index 4 with the same
				// pair is overwritten there instead of being added a second time.
				shopPaginator.AddList(response.list, item => new Predicate<ShopItem>(o => o.type == item.type && o.itemId == item.itemId));
			}
		}

		/// <summary>
		/// 条件に合う商品が1つでもあるか調べ、あればfound、なければnotFoundを呼ぶ
		/// </summary>
		public IEnumerator CheckAnyItem(string type, int page, string genre, string category, string sale, Action found, Action notFound)
		{
			HttpClient client = new HttpClient();
			yield return client.Execute(ListUrl(type, page, genre, category, sale), null);
			ResponseList response = client.GetResult<ResponseList>();
			// A failed request counts as no items, so notFound also runs on errors; both callbacks
			// must be non-null.
			if (response != null && response.list != null && response.list.Count > 0) {
				found();
			} else {
				notFound();
			}
		}

		/// <summary>
		/// 1つの商品を数量を指定して買う
		/// </summary>
		public IEnumerator RequestBuySingle(ShopItem item, int quantity)
		{
			Dictionary<string, string> post = new Dictionary<string, string>();
			post.Add("type", item.type);
			post.Add("category", item.category);
			post.Add("ids", item.itemId.ToString());
			// The quantity is posted only for a single purchase; the multi-item purchase sends no
			// quantity.
			post.Add("quantity", quantity.ToString());
			ShopBuy = null;
			HttpClient client = new HttpClient();
			yield return client.Execute(ServerConfig.shopBuyItems, post);
			ShopBuy = client.GetResult<ShopBuy>();
		}

		/// <summary>
		/// カートの商品（同じ種類・カテゴリ）をまとめて買う
		/// </summary>
		public IEnumerator RequestBuyMulti(string type, int[] ids, string category)
		{
			Dictionary<string, string> post = new Dictionary<string, string>();
			post.Add("type", type);
			post.Add("category", category);
			// The ids are joined with commas, so {12, 40} becomes "12,40"; a single purchase uses
			// the same field with one id.
			post.Add("ids", string.Join(",", Array.ConvertAll(ids, id => id.ToString())));
			ShopBuy = null;
			HttpClient client = new HttpClient();
			yield return client.Execute(ServerConfig.shopBuyItems, post);
			ShopBuy = client.GetResult<ShopBuy>();
		}

		private static string ListUrl(string type, int page, string genre, string category, string sale)
		{
			// type, page and sale are always in the query, while genre and category are added only
			// when non-empty: type "a", page 2, sale "0", no genre and category "c" gives
			// ?type=a&page=2&sale=0&category=c.
			string url = string.Format("{0}?type={1}&page={2}&sale={3}", ServerConfig.shopGetListItems, UrlEncode(type), page, UrlEncode(sale));
			if (!string.IsNullOrEmpty(genre)) {
				url += "&genre=" + UrlEncode(genre);
			}
			if (!string.IsNullOrEmpty(category)) {
				url += "&category=" + UrlEncode(category);
			}
			return url;
		}
	}
}
