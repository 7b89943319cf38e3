using System.Collections;
using System.Collections.Generic;

namespace Sy
{
	/// <summary>
	/// Asks the game server for the API domains a debug build may switch to, as name → domain.
	/// </summary>
	public class DebugApiService
	{
		public const string PATH = "/debug/apis";

		public Dictionary<string, string> domains { get; private set; }

		public DebugApiService()
		{
			domains = new Dictionary<string, string>();
		}

		public IEnumerator GetApis()
		{
			domains = new Dictionary<string, string>();
			SyApi api = new SyApi();
			api.NeedAuth = false;
			yield return api.Execute(PATH, (SyApiResult apiResult) => {
				if (apiResult.Result == null) {
					return;
				}
				foreach (DictionaryEntry entry in apiResult.Result) {
					if (entry.Value != null) {
						domains[entry.Key.ToString()] = entry.Value.ToString();
					}
				}
			});
		}
	}
}
