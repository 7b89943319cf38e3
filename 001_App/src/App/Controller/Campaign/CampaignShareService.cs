/*
 * Fetches the share campaign info and claims the diamond reward for one provider, leaving each
 * server result in a property for the caller to read once the coroutine ends.
 */
using System.Collections;
using System.Collections.Generic;

using App.Service;

namespace App.Controller.Campaign
{
	/// <summary>
	/// SNSシェアキャンペーン：情報の取得と、シェアした報酬（ダイヤ）の受け取り
	/// </summary>
	public class CampaignShareService : ServiceBase
	{
		private static readonly string indexUrl = ServerConfig.ServerApiUrl + "/campaign/share";
		private static readonly string receiveUrl = ServerConfig.ServerApiUrl + "/campaign/share/receive";

		/// <summary>
		/// 受け取り後のダイヤの合計
		/// </summary>
		public class ShareReceive
		{
			public int diamond;
		}

		private class IndexResponse
		{
			public ShareInfo share;
		}

		public ShareInfo shareInfo { get; private set; }
		public ShareReceive shareReceive { get; private set; }

		public CampaignShareService() : base()
		{
		}

		public IEnumerator RequestIndex()
		{
			HttpClient client = new HttpClient();
			yield return client.Execute(indexUrl, null);
			// After this coroutine shareInfo is never null: a missing response or share becomes an
			// empty ShareInfo, whose providers list is null.
			IndexResponse response = client.GetResult<IndexResponse>();
			// 開催していないときもprovidersがnullの情報として扱う
			shareInfo = response != null && response.share != null ? response.share : new ShareInfo();
		}

		public IEnumerator RequestReceive(string provider)
		{
			// Cleared first, so a failed request leaves null rather than an earlier result.
			shareReceive = null;
			Dictionary<string, string> post = new Dictionary<string, string>();
			post.Add("provider", provider);
			HttpClient client = new HttpClient();
			yield return client.Execute(receiveUrl, post);
			shareReceive = client.GetResult<ShareReceive>();
		}
	}
}
