/*
 * Reuses every SocialFeedService request but appends friend=1 to each list URL, for example
 * ...&start=100&friend=1.
 */
using UnityEngine;

namespace App.Service
{
	/// <summary>
	/// JSに基づく友人用ソーシャルフィードサービス
	/// </summary>
	public class SocialFriendFeedService : SocialFeedService
	{
		public SocialFriendFeedService()
		{
		}

		public override string GetListUrl(int ownerId, int startId, int endId, int parentId = 0)
		{
			var url = base.GetListUrl(ownerId, startId, endId, parentId);
			url += "&friend=1";
			
			return url;
		}
	}
}
