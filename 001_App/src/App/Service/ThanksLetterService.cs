/*
 * Fetches thanks-letter status, sends letters to a set of users, checks for received letters and
 * loads the send and receive history. Each coroutine stores its parsed response in a field that
 * the matching property reads afterward. RequestHistory also pages the history's senders on the
 * client into senderPaginator.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;


using UnityEngine;

using App.Model;
using App.Model.FriendList;
using App.Model.ThanksLetter;
using App.Util;

namespace App.Service
{
	/// <summary>
	/// JSに基づくサンクスレタースサービス
	/// </summary>
	public class ThanksLetterService : ServiceBase
	{
		protected class ResponseStatus
		{
			public App.Model.ThanksLetter.Status result;
		}
		
		protected class ResponseCheck
		{
			public App.Model.ThanksLetter.Accept result;
		}

		protected class ResponseHistory
		{
			public App.Model.ThanksLetter.History result;
		}

		protected ResponseStatus responseStatus = null;
		protected ResponseCheck responseCheck = null;
		protected ResponseHistory responseHistory = null;

		/// <summary>
		/// Reads responseStatus.result, so RequestStatus must have stored a response first.
		/// </summary>
		public App.Model.ThanksLetter.Status GetStatus
		{
			get
			{
				return responseStatus.result;
			}
		}

		/// <summary>
		/// サンクスレター受け取り判定結果
		/// </summary>
		/// <value>受け取り判定結果.</value>
		public App.Model.ThanksLetter.Accept CheckResult
		{
			// Like GetStatus, this needs a stored response from RequestCheck.
			get
			{
				return responseCheck.result;
			}
		}

		/// <summary>
		/// サンクスレター送受信履歴取得結果
		/// </summary>
		/// <value>送受信履歴取得結果.</value>
		public App.Model.ThanksLetter.History HistoryResult
		{
			get
			{
				// Unlike the other two properties, this returns null before any history is loaded.
				if (responseHistory != null)
				{
					return responseHistory.result;
				}

				return null;
			}
		}

		public App.Util.Paginator<App.Model.FriendList.Friend> senderPaginator { get; private set; }


		public IEnumerator RequestStatus()
		{
			var url = "/thanksLetter/status";

			HttpClient client = new HttpClient();

			yield return client.Execute(url);

			responseStatus = client.GetResult<ResponseStatus>();
		}

		public IEnumerator RequestSend(List<int> uids)
		{
			// uids are joined with commas, so [3, 8, 15] gives uids=3,8,15, and an empty list
			// sends uids with no value.
			var url = "/thanksLetter/send?uids=" + string.Join(",", uids.ConvertAll(i => i.ToString()).ToArray());
			
			var client = new HttpClient();
			
			yield return client.Execute(url);
		}

		/// <summary>
		/// 受け取りリクエスト
		/// </summary>
		/// <returns>サンクスレター受信通知.</returns>
		public IEnumerator RequestCheck()
		{
			var url = "/thanksLetter/check";

			HttpClient client = new HttpClient();
			yield return client.Execute(url);

			responseCheck = client.GetResult<ResponseCheck>();
		}

		/// <summary>
		/// 履歴取得リクエスト
		/// </summary>
		/// <returns>サンクスレター送受信履歴取得結果.</returns>
		/// <param name="page">ページ.</param>
		/// <param name="perpage">ページあたりの表示件数.</param>
		public IEnumerator RequestHistory(int page, int perpage)
		{
			var url = "/thanksLetter/history";

			HttpClient client = new HttpClient();
			yield return client.Execute(url);

			responseHistory = client.GetResult<ResponseHistory>();
			// Init runs on the result before senders and GetSendersAsFriend are used.
			responseHistory.result.Init();

			// クライアント上でページング
			if (senderPaginator == null)
			{
				senderPaginator = new Paginator<Friend>();
			}
			// total counts all senders, not just the current page.
			senderPaginator.total = responseHistory.result.senders.Count;
			var filteredList = new List<Friend>();
			var senderFriends = responseHistory.result.GetSendersAsFriend();
			// Pages are 1-based: page 2 with perpage 10 keeps indexes 10 through 19, and page 0
			// keeps nothing because max is 0.
			var i = 0; var start = (page - 1) * perpage; var max = page * perpage;
			foreach (var sender in senderFriends)
			{
				if (start <= i && i < max)
				{
					filteredList.Add(sender);
				}
				i++;
			}
			// Clear comes before AddList, so the paginator holds only the current page.
			senderPaginator.Clear();
			senderPaginator.AddList(filteredList);
		}
	}
}
