/*
 * Runs the bulletin-board requests as coroutines. Each one builds a GET URL under
 * ServerConfig.ServerApiUrl, waits on HttpClient.Execute, then parses the reply with GetResult.
 * Results go into static properties shared by every caller, so a caller must run a request to
 * completion before reading its property. A later request of the same kind overwrites the earlier
 * result. RequestList and RequestPost both write CommentList, while delete changes no static
 * state, so callers refresh with a new list request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Service;

namespace App.View.Bbs
{
	/// <summary>
	/// 掲示板の通信。結果は static に保持し、通信に失敗したリストは null になる
	/// </summary>
	public static class BbsService
	{
		private class ResponseList
		{
			public int error_id;
			public List<BbsComment> result = null;
		}

		private class ResponseStamp
		{
			public BbsStampGroup[] result = null;
		}

		private class ResponseResult
		{
			public int error_id;
			public bool result;
		}

		public static List<BbsComment> CommentList { get; private set; }
		public static List<BbsComment> OldCommentList { get; private set; }
		public static BbsStampGroup[] StampGroupList { get; private set; }
		public static bool hasNgWord { get; private set; }

		// 一覧
		public static IEnumerator RequestList(int ownerId, int offset)
		{
			var client = new HttpClient();
			yield return client.Execute(GetListUrl(ownerId, offset));

			var response = client.GetResult<ResponseList>();
			CommentList = (response != null) ? response.result : null;
		}

		// 一覧（過去）
		public static IEnumerator RequestOldList(int ownerId, int offset)
		{
			var client = new HttpClient();
			yield return client.Execute(GetListUrl(ownerId, offset));

			var response = client.GetResult<ResponseList>();
			OldCommentList = (response != null) ? response.result : null;
		}

		/// <summary>
		/// Example: ownerId 7 and offset 20 give ServerApiUrl +
		/// "/bbs/list?owner_uid=7&amp;offset=20"; RequestOldList uses this same URL and differs
		/// only in where it stores the result.
		/// </summary>
		private static string GetListUrl(int ownerId, int offset)
		{
			return string.Format("{0}{1}?{2}={3}&{4}={5}", ServerConfig.ServerApiUrl, "/bbs"+"/list", "owner_uid", ownerId, "offset", offset);
		}

		// 投稿。サーバーは投稿後の最新一覧を返す
		public static IEnumerator RequestPost(int ownerId, string message, int group_id, int stamp_id)
		{
			hasNgWord = false;
			// Escaping happens before the URL is built, so characters such as & or = in the text
			// cannot split the query; a null message is formatted as an empty value.
			if (!string.IsNullOrEmpty(message)) message = Uri.EscapeDataString(message);

			var client = new HttpClient();

			var url = string.Format("{0}{1}?{2}={3}&{4}={5}", ServerConfig.ServerApiUrl, "/bbs"+"/listbypost", "owner_uid", ownerId, "message", message);
			// An empty message marks a stamp post: only then are group_id and stamp_id appended,
			// so a text post never sends them.
			if (string.IsNullOrEmpty(message))
			{
				url += string.Format("&{0}={1}&{2}={3}", "group_id", group_id, "stamp_id", stamp_id);
			}
			yield return client.Execute(url);

			var response = client.GetResult<ResponseList>();
			if (response == null)
			{
				CommentList = null;
				yield break;
			}

			// NG ワードの時は一覧をそのままにする
			if (response.error_id == 101)
			{
				hasNgWord = true;
				yield break;
			}
			CommentList = response.result;
		}

		// 削除
		public static IEnumerator RequestDelete(int ownerId, int post_id)
		{
			var client = new HttpClient();

			var url = string.Format("{0}{1}?{2}={3}&{4}={5}", ServerConfig.ServerApiUrl, "/bbs"+"/delete", "owner_uid", ownerId, "post_id", post_id);
			yield return client.Execute(url);

			client.GetResult<ResponseResult>();
		}

		// スタンプ一覧
		public static IEnumerator RequestStampData(int ownerId)
		{
			var client = new HttpClient();

			var url = string.Format("{0}{1}?{2}={3}", ServerConfig.ServerApiUrl, "/bbs"+"/stamp", "owner_uid", ownerId);
			yield return client.Execute(url);

			var response = client.GetResult<ResponseStamp>();
			StampGroupList = (response != null) ? response.result : null;
		}

		// スタンプピッカーのカテゴリはスタンプのグループ
		public static IEnumerable GetStampCategories()
		{
			return StampGroupList;
		}
	}
}
