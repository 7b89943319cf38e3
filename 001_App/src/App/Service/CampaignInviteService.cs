/*
 * Loads the invite campaign info and submits an invite code, keeping results in properties that
 * callers read after each coroutine finishes. inviteInfo is null when the campaign is not running
 * or the load fails.
 */
using System.Collections;
using System.Collections.Generic;

using App.Model.Campaign;

namespace App.Service
{
	/// <summary>
	/// 友達招待キャンペーン：開催情報の取得と招待コードの入力
	/// </summary>
	public class CampaignInviteService : ServiceBase
	{
		private static readonly string loadUrl = ServerConfig.ServerApiUrl + "/campaign/invite";
		private static readonly string receiveUrl = ServerConfig.ServerApiUrl + "/campaign/invite/receive";

		private class LoadResponse
		{
			// 開催していなければnull
			public InviteInfo invite;
		}

		private class ReceiveResponse
		{
			public string error_message;
		}

		public InviteInfo inviteInfo { get; private set; }
		public bool hasError { get; private set; }
		public string errorMessage { get; private set; }

		public CampaignInviteService() : base()
		{
		}

		public IEnumerator RequestLoad()
		{
			HttpClient client = new HttpClient();
			yield return client.Execute(loadUrl, null);
			LoadResponse response = client.GetResult<LoadResponse>();
			inviteInfo = response != null ? response.invite : null;
		}

		/// <summary>
		/// 招待コードを送る。コードが違うなどのときはhasErrorとerrorMessage
		/// </summary>
		public IEnumerator RequestReceive(string code)
		{
			Dictionary<string, string> post = new Dictionary<string, string>();
			post.Add("invite_code", code);
			HttpClient client = new HttpClient();
			yield return client.Execute(receiveUrl, post);
			ReceiveResponse response = client.GetResult<ReceiveResponse>();
			// A null response counts as an error, taking the client's error message when there is
			// one.
			if (response == null) {
				hasError = true;
				errorMessage = client.GetError() != null ? client.GetError().Message : null;
				yield break;
			}
			errorMessage = response.error_message;
			// A reply with a non-empty error_message is also an error, and an empty one clears
			// both the flag and the message.
			hasError = !string.IsNullOrEmpty(errorMessage);
		}
	}
}
