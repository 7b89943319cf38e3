/*
 * Sends raid open, cancel and time-over requests, each posting the raid id. Only opening keeps a
 * response, which holds first-time rewards.
 */
using System.Collections;
using System.Collections.Generic;

using App.Model.Common;

namespace App.Service
{
	/// <summary>
	/// レイド（フロアに現れる強敵）に挑む・見送る・時間切れを送る
	/// </summary>
	public class RaidService : ServiceBase
	{
		public class ResponseOpen
		{
			// 初めて挑んだときの報酬
			public Reward[] firstRewards;
		}

		public ResponseOpen responseOpen { get; private set; }

		public RaidService() : base()
		{
		}

		public IEnumerator RequestOpen(int raidId)
		{
			// 通信を待たずに読まれることがあるので、結果が来るまでは空の結果
			responseOpen = new ResponseOpen();
			HttpClient client = new HttpClient();
			yield return client.Execute(ServerConfig.raidOpenUrl, RaidPost(raidId));
			ResponseOpen response = client.GetResult<ResponseOpen>();
			// On failure responseOpen stays the empty placeholder, so readers find firstRewards
			// null rather than responseOpen itself.
			if (response != null) {
				responseOpen = response;
			}
		}

		public IEnumerator RequestCancel(int raidId)
		{
			HttpClient client = new HttpClient();
			// Cancel and time-over ignore the reply, so callers cannot tell success from failure
			// here.
			yield return client.Execute(ServerConfig.raidCancelUrl, RaidPost(raidId));
		}

		public IEnumerator RequestTimeover(int raidId)
		{
			HttpClient client = new HttpClient();
			yield return client.Execute(ServerConfig.raidTimeoverUrl, RaidPost(raidId));
		}

		private static Dictionary<string, string> RaidPost(int raidId)
		{
			// Builds a fresh form on each call, with raid_id as a decimal string.
			Dictionary<string, string> post = new Dictionary<string, string>();
			post.Add("raid_id", raidId.ToString());
			return post;
		}
	}
}
