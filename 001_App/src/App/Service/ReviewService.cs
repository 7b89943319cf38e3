/*
 * Calls the three review endpoints. RequestLoad fills load with the reward guidance and store URL,
 * RequestReview reports that the user chose to review, and RequestCancel reports that they
 * declined. Each is a coroutine whose outcome is read from load afterwards rather than returned.
 */
using System.Collections;

using UnityEngine;

namespace App.Service
{
	/// <summary>
	/// ストアレビューのお願い：報酬の案内の取得、レビューする（ストアを開く）・しない の送信
	/// </summary>
	public class ReviewService : ServiceBase
	{
		private static readonly string loadUrl = ServerConfig.ServerApiUrl + "/review/load";
		private static readonly string reviewUrl = ServerConfig.ServerApiUrl + "/review/review";
		private static readonly string cancelUrl = ServerConfig.ServerApiUrl + "/review/cancel";

		public class Load
		{
			public string reward_name;
			public int reward_num;
			public string invite_reward_name;
			public int invite_reward_num;
			public string store_url;
		}

		public Load load { get; private set; }

		public ReviewService() : base()
		{
		}

		public IEnumerator RequestLoad()
		{
			HttpClient client = new HttpClient();
			yield return client.Execute(loadUrl, null);
			// An unparsed or failed reply still leaves a Load with default fields, never null, so
			// callers can read load without checking it.
			load = client.GetResult<Load>() ?? new Load();
		}

		/// <summary>
		/// レビューすることを送ってからストアのページを開く
		/// </summary>
		public IEnumerator RequestReview(string storeUrl)
		{
			HttpClient client = new HttpClient();
			yield return client.Execute(reviewUrl, null);
			// The store opens once the request finishes, whatever its reply, because no result of
			// the review call is read.
			if (!string.IsNullOrEmpty(storeUrl)) {
				Application.OpenURL(storeUrl);
			}
		}

		public IEnumerator RequestCancel()
		{
			HttpClient client = new HttpClient();
			yield return client.Execute(cancelUrl, null);
		}
	}
}
