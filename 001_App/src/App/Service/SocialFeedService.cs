/*
 * Fetches, posts to, likes and marks read the comments of a bulletin-board feed, keeping the
 * latest fetched page in mList for callers to read after each coroutine finishes. Forward paging
 * (RequestNewList, by start id) and backward paging (RequestOldList, by end id) each have their
 * own FeedStat. A FeedStat blocks repeat requests for 15 seconds once a request gets no response
 * or the server reports nothing further, and Reset clears both. Each coroutine builds a URL
 * through GetListUrl or string.Format, yields on HttpClient.Execute, then reads the parsed
 * response. List and unread-count responses also copy unread_num onto the own user's
 * num_unread_bbs.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace App.Service
{
	/// <summary>
	/// JSに基づくソーシャルフィードサービス
	/// </summary>
	public class SocialFeedService : ServiceBase
	{
		/// <summary>
		/// Page size sent as limit on every list request.
		/// </summary>
		public const int LIMIT = 20;

		/// <summary>
		/// Throttle state for one paging direction: hasRow tells whether the last request got a
		/// parsed response, and lockRequest holds the time until which requests in that direction
		/// are skipped.
		/// </summary>
		public class FeedStat
		{
			/// <summary>
			/// Seconds a direction stays locked after LockRequest.
			/// </summary>
			const int LOCK_TIME = 15;

			public bool hasRow;
			public System.DateTime? lockRequest;

			public void Reset()
			{
				hasRow = false;
				lockRequest = null;
			}

			/// <summary>
			/// True while the current time is at or before lockRequest, so a lock set at time T
			/// blocks requests up to and including T plus 15 seconds; a null lockRequest never
			/// locks.
			/// </summary>
			public bool IsLocking()
			{
				if (lockRequest == null) return false;
				return (lockRequest == null || System.DateTime.Now <= lockRequest);
			}

			/// <summary>
			/// Uses local DateTime.Now, so the lock is measured on the device clock.
			/// </summary>
			public void LockRequest()
			{
				lockRequest = System.DateTime.Now.AddSeconds(LOCK_TIME);
				UnityEngine.Debug.Log("lock request:" + lockRequest);
			}
		}

		/// <summary>
		/// Shape of list, post and unread-count responses; JsonFx maps the unread_num key onto
		/// unreadNum through the JsonName attribute.
		/// </summary>
		protected class ResponseList
		{
			public int error_id;
			public List<BbsComment> result = null;
			/// <summary>
			/// Checked for zero by the list requests, which then lock that direction.
			/// </summary>
			public int exists_outside = 0;

			[JsonFx.JsonName("unread_num")]
			public int unreadNum = 0;
		}

		protected class ResponseResult
		{
			public int error_id;
			public bool result;
		}

		/// <summary>
		/// Result of the latest list or post request; it is set to null on lock, on a missing
		/// response or by Reset, so callers must null-check it after each coroutine.
		/// </summary>
		protected List<BbsComment> mList = null;
		protected bool mLikeResult = false;

		/// <summary>
		/// newStat guards RequestNewList and oldStat guards RequestOldList; the two lock
		/// independently.
		/// </summary>
		public FeedStat newStat = new FeedStat();
		public FeedStat oldStat = new FeedStat();

		/// <summary>
		/// Set by error_id 10001 in RequestPost or RequestPostLike; RequestPost clears it first,
		/// RequestPostLike does not.
		/// </summary>
		public bool isAlreadyDeleted = false;
		public bool isAlreadyLiked   = false;

		public SocialFeedService()
		{
		}

		public List<BbsComment> CommentList { get { return mList; } }
		public bool LikeResult { get { return mLikeResult; } }
		public bool isEmpty    { get { return (mList == null || mList.Count == 0); } }
		/// <summary>
		/// Set when RequestPost gets error_id 101; cleared at the start of each post.
		/// </summary>
		public bool hasNgWord  { get; private set; }

		/// <summary>
		/// Clears the list and both locks, so the next list request in either direction goes to the
		/// server.
		/// </summary>
		public void Reset()
		{
			mList = null;
			newStat.Reset();
			oldStat.Reset();
		}

		/// <summary>
		/// Builds the list URL; for example, ownerId 7 (not the own user) and startId 100 give
		/// .../bbs/list?limit=20&amp;owner_uid=7&amp;start=100. owner_uid is left out for the own
		/// user's feed, and ids of zero or less are left out.
		/// </summary>
		public virtual string GetListUrl(int ownerId, int startId, int endId, int parentId = 0)
		{
			var url = ServerConfig.ServerApiUrl + "/bbs" + "/list" + "?limit=" + LIMIT;
			if (ownerId != Global.UserService.OwnUser.uid)
			{
				url += "&owner_uid="+ownerId;
			}
			if (startId > 0) url += "&start=" + startId;
			if (endId > 0) url += "&end=" + endId;
			if (parentId > 0) url += "&parent_id=" + parentId;
			
			return url;
		}

		// 一覧リクエスト(新)
		public IEnumerator RequestNewList(int ownerId, int startId = 0, int parentId = 0)
		{
			// A locked direction skips the request and leaves mList null for the caller.
			if (newStat.IsLocking())
			{
				mList = null;
				yield break;
			}
			
			var client = new HttpClient();

			var url = GetListUrl(ownerId, startId, 0, parentId);
			Debug.Log(url);
			yield return client.Execute(url);

			var response = client.GetResult<ResponseList>();
			// No parsed response also locks this direction for 15 seconds.
			if (response == null)
			{
				newStat.hasRow = false;
				newStat.LockRequest();
				mList = null;
				yield break;
			}

			newStat.hasRow = true;
			// An empty page or exists_outside of zero locks the direction, but the page is still
			// stored below; result must be non-null here.
			if (response.exists_outside == 0 || response.result.Count == 0)
			{
				newStat.LockRequest();
			}

			mList = response.result;
			Global.UserService.OwnUser.num_unread_bbs = response.unreadNum;
		}

		// 一覧リクエスト(旧)
		public IEnumerator RequestOldList(int ownerId, int endId = 0, int parentId = 0)
		{
			// Same flow as RequestNewList, paging backward from endId under oldStat.
			if (oldStat.IsLocking())
			{
				mList = null;
				yield break;
			}
			
			var client = new HttpClient();

			var url = GetListUrl(ownerId, 0, endId, parentId);
			Debug.Log(url);
			yield return client.Execute(url);

			var response = client.GetResult<ResponseList>();
			if (response == null)
			{
				mList = null;
				oldStat.hasRow = false;
				oldStat.LockRequest();
				yield break;
			}

			oldStat.hasRow = true;
			if (response.exists_outside == 0 || response.result.Count == 0)
			{
				oldStat.LockRequest();
			}

			mList = response.result;
			Global.UserService.OwnUser.num_unread_bbs = response.unreadNum;
		}

		// 投稿
		public IEnumerator RequestPost(int ownerId, string message, int group_id, int stamp_id, int parent_id = 0)
		{
			hasNgWord      = false;
			isAlreadyDeleted = false;
			// The message is percent-encoded for the query string; an empty message leaves
			// message= empty and adds group_id and stamp_id instead.
			if (!string.IsNullOrEmpty(message)) message = Uri.EscapeDataString(message);
			
			var client = new HttpClient();

			var url = string.Format("{0}{1}?{2}={3}&{4}={5}", ServerConfig.ServerApiUrl, "/bbs"+"/listbypost", "owner_uid", ownerId, "message", message);
			if (string.IsNullOrEmpty(message))
			{
				url += string.Format("&{0}={1}&{2}={3}", "group_id", group_id, "stamp_id", stamp_id);
			}
			if (parent_id > 0) url += "&parent_id=" + parent_id;
			Debug.Log(url);
			yield return client.Execute(url);

			var response = client.GetResult<ResponseList>();
			if (response == null)
			{
				mList = null;
				yield break;
			}
			
			// Errors 101 and 10001 only set flags and keep the current list; any other id,
			// including zero, replaces the list.
			switch (response.error_id)
			{
			case 101:
				hasNgWord = true;
				break;
				
			case 10001:
				isAlreadyDeleted = true;
				break;
				
			default:
				// 最新一覧とする
				Reset();
				mList = response.result;
				break;
			}
		}

		// 投票
		public IEnumerator RequestPostLike(int post_id)
		{
			// Both flags are cleared before the request, so a request with no response leaves
			// mLikeResult false.
			isAlreadyLiked = false;
			mLikeResult = false;
			
			var client = new HttpClient();

			var url = string.Format("{0}{1}?{2}={3}", ServerConfig.ServerApiUrl, "/bbs"+"/like", "post_id", post_id);
			Debug.Log(url);
			yield return client.Execute(url);

			var response = client.GetResult<ResponseResult>();
			if (response == null)
			{
				yield break;
			}

			// 10101 sets isAlreadyLiked, 10001 sets isAlreadyDeleted, and any other id keeps the
			// server's boolean result.
			switch (response.error_id)
			{
			case 10101:
				isAlreadyLiked = true;
				break;
				
			case 10001:
				isAlreadyDeleted = true;
				break;
				
			default:
				mLikeResult = response.result;
				break;
			}
		}

		// 既読
		public IEnumerator RequestReaded(int parent_id, int post_id)
		{
			// Only sends the read mark; the response is parsed but nothing is stored.
			var client = new HttpClient();

			var url = string.Format("{0}{1}?{2}={3}&{4}={5}", ServerConfig.ServerApiUrl, "/bbs"+"/read", "parent_id", parent_id, "post_id", post_id);
			Debug.Log(url);
			yield return client.Execute(url);
			
			var response = client.GetResult<ResponseResult>();
			if (response == null)
			{
				yield break;
			}
		}

		// 未読件数取得
		public IEnumerator RequestUnreadNum()
		{
			var client = new HttpClient();

			var url = string.Format("{0}{1}", ServerConfig.ServerApiUrl, "/bbs" + "/getunreadnum");
			Debug.Log(url);
			yield return client.Execute(url);

			var response = client.GetResult<ResponseList>();
			if (response == null)
			{
				yield break;
			}

			// Only the own user's unread count changes here; mList is untouched.
			Global.UserService.OwnUser.num_unread_bbs = response.unreadNum;
		}
	}
}
