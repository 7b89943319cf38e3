/*
 * Fetches three kinds of ranking list, total, around the user and among friends, one page at a
 * time. Each kind keeps its own Paginator, and AddPage decides whether a response starts a fresh
 * list or extends the current one, so callers request page 1 first and then the later pages.
 */
using System.Collections;
using System.Collections.Generic;

using App.Model;
using App.Service;
using App.Util;

namespace App.Controller.Friend
{
	/// <summary>
	/// ランキング（全体・自分の周り・フレンド内）をページごとに取得して溜める
	/// </summary>
	public class RankingService : ServiceBase
	{
		private static readonly string totalUrl = ServerConfig.ServerApiUrl + "/ranking/total";
		private static readonly string myTotalUrl = ServerConfig.ServerApiUrl + "/ranking/mytotal";
		private static readonly string friendTotalUrl = ServerConfig.ServerApiUrl + "/ranking/friendtotal";

		private class ResponseList
		{
			public int total;
			public List<Ranking> list;
		}

		public Paginator<Ranking> totalRanking { get; private set; }
		public Paginator<Ranking> myTotalRanking { get; private set; }
		public Paginator<Ranking> friendlTotalRanking { get; private set; }

		public RankingService() : base()
		{
		}

		public IEnumerator RequestTotal(string type, string group, int page)
		{
			HttpClient client = new HttpClient();
			yield return client.Execute(ListUrl(totalUrl, type, group, page), null);
			totalRanking = AddPage(totalRanking, client.GetResult<ResponseList>(), page);
		}

		public IEnumerator RequestMyTotal(string type, string group, int page)
		{
			HttpClient client = new HttpClient();
			yield return client.Execute(ListUrl(myTotalUrl, type, group, page), null);
			myTotalRanking = AddPage(myTotalRanking, client.GetResult<ResponseList>(), page);
		}

		public IEnumerator RequestFriendTotal(string type, string group, int page)
		{
			HttpClient client = new HttpClient();
			yield return client.Execute(ListUrl(friendTotalUrl, type, group, page), null);
			friendlTotalRanking = AddPage(friendlTotalRanking, client.GetResult<ResponseList>(), page);
		}

		private static string ListUrl(string url, string type, string group, int page)
		{
			// A null type or group becomes an empty value; for page 2 the query reads
			// ?type=...&group=...&page=2, with both values URL-encoded.
			return string.Format("{0}?type={1}&group={2}&page={3}", url, UrlEncode(type ?? string.Empty), UrlEncode(group ?? string.Empty), page);
		}

		// 1ページ目は新しい一覧、それ以降は後ろに足す
		private static Paginator<Ranking> AddPage(Paginator<Ranking> current, ResponseList response, int page)
		{
			// Page 1 always starts over, so reopening a list from page 1 drops the earlier pages;
			// a null current is replaced as well.
			if (current == null || page == 1) {
				current = new Paginator<Ranking>();
			}
			// A failed request adds nothing: on page 1 it leaves an empty list, and on later pages
			// the loaded entries stay.
			if (response != null) {
				current.total = response.total;
				current.AddList(response.list);
			}
			return current;
		}
	}
}
