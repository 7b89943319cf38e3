/*
 * Sends debug requests that read, add or reduce the user's diamonds, all through one shared
 * Request coroutine.
 */
using System.Collections;

namespace App.Service
{
	/// <summary>
	/// デバッグ用：ダイヤの取得・追加・削減。diamonds には最後に成功した応答が入る
	/// </summary>
	public class DebugDiamondService : ServiceBase
	{
		public class Diamonds
		{
			public int currentDiamond;
			public int addDiamond;
			public int reduceDiamond;
		}

		public Diamonds diamonds { get; private set; }

		public IEnumerator RequestGet()
		{
			// Returns the coroutine without starting it, so nothing is sent until the caller
			// iterates it.
			return Request("/debug/diamond");
		}

		public IEnumerator RequestAdd(int diamond)
		{
			return Request("/debug/adddiamond?diamond=" + diamond);
		}

		public IEnumerator RequestReduce(int diamond)
		{
			return Request("/debug/reducediamond?diamond=" + diamond);
		}

		protected IEnumerator Request(string path)
		{
			HttpClient client = new HttpClient();
			yield return client.Execute(ServerConfig.ServerApiUrl + path);
			Diamonds response = client.GetResult<Diamonds>();
			// A failed request leaves diamonds at the previous result, or null if none has
			// succeeded.
			if (response != null) {
				diamonds = response;
			}
		}
	}
}
