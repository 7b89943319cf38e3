/*
 * Requests a debug gacha draw for a given gacha, gender and content index, and keeps the result in
 * gachaResult.
 */
using System.Collections;

using App.Model.Gacha;

namespace App.Service
{
	/// <summary>
	/// デバッグ用：ガチャと性別と当たりの番号を指定して引く
	/// </summary>
	public class DebugGachaService : ServiceBase
	{
		private class ResponseResult
		{
			public GachaResult result;
		}

		public GachaResult gachaResult { get; private set; }

		public DebugGachaService() : base()
		{
		}

		public IEnumerator RequestResult(string gachaId, string gender, string contentIndex)
		{
			// Each value is URL-encoded before going into the query string.
			string url = string.Format("{0}gacha?gacha_id={1}&gender={2}&content_index={3}", ServerConfig.debugSearchURL, UrlEncode(gachaId), UrlEncode(gender), UrlEncode(contentIndex));
			HttpClient client = new HttpClient();
			yield return client.Execute(url, null);
			ResponseResult response = client.GetResult<ResponseResult>();
			// A failed request sets gachaResult to null, dropping any earlier result.
			gachaResult = response != null ? response.result : null;
		}
	}
}
