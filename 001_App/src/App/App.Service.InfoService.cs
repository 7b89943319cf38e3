/*
 * Fetches the notice count and the notice list from the info endpoints through HttpClient and
 * keeps the latest of each for readers. A reply that does not parse leaves the previous value in
 * place, so numInfo stays 0 and InfoList stays null until the matching request first succeeds.
 */
namespace App
{
	namespace Service
	{
		public class InfoService : ServiceBase
		{
			public int numInfo{ get; private set; }
			protected System.Collections.Generic.List<Model.MyNotice> infoList;

			public System.Collections.IEnumerator RequestNum()
			{
				var client = new HttpClient();
				string url = ServerConfig.ServerApiUrl + "/info/num";
				yield return client.Execute(url);
				var response = client.GetResult<ResponseNum>();
				if (response == null) {
					yield break;
				}

				numInfo = response.num;
			}

			public System.Collections.Generic.List<Model.MyNotice> InfoList {
				get{
					return infoList;
				}
			}

			public System.Collections.IEnumerator RequestList()
			{
				var client = new HttpClient();
				string url = ServerConfig.ServerApiUrl + "/info/list";
				yield return client.Execute(url);
				var response = client.GetResult<ResponseList>();
				if (response == null) {
					yield break;
				}

				infoList = response.list;
			}

			#region Protected Helper Classes

			protected class ResponseNum
			{
				public int num;
			}
			protected class ResponseList
			{
				public System.Collections.Generic.List<Model.MyNotice> list;
			}
			#endregion Protected Helper Class
		}
	}
}
