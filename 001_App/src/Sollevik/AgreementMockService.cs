/*
 * Fetches each agreement text through WebService's _Get under /v1/agreements/ with the matching
 * type name. The Show methods differ: their onClose argument is never called.
 */
using System;

namespace Sollevik
{
	/// <summary>
	/// The legal texts, from the platform's web API on the game's server. No page can be shown on
	/// this host, so a Show call answers NOT_FOUND.
	/// </summary>
	public class AgreementMockService : WebService, IAgreementService
	{
		public void GetUsePolicy(Action<Agreement> onSuccess, Action<Error> onError) { Get("usepolicy", onSuccess, onError); }
		public void GetTradeLaw(Action<Agreement> onSuccess, Action<Error> onError) { Get("tradelaw", onSuccess, onError); }
		public void GetPrivacyPolicy(Action<Agreement> onSuccess, Action<Error> onError) { Get("privacypolicy", onSuccess, onError); }
		public void GetCurrency(Action<Agreement> onSuccess, Action<Error> onError) { Get("currency", onSuccess, onError); }

		public void ShowUsePolicy(Action<Model> onClose, Action<Error> onError) { NotFound("usepolicy", onError); }
		public void ShowTradeLaw(Action<Model> onClose, Action<Error> onError) { NotFound("tradelaw", onError); }
		public void ShowPrivacyPolicy(Action<Model> onClose, Action<Error> onError) { NotFound("privacypolicy", onError); }
		public void ShowCurrency(Action<Model> onClose, Action<Error> onError) { NotFound("currency", onError); }

		private void Get(string type, Action<Agreement> onSuccess, Action<Error> onError)
		{
			Logger.Trace();
			// Example: GetTradeLaw requests "/v1/agreements/tradelaw" with null as the second
			// argument and passes both callbacks on unchanged.
			_Get<Agreement>("/v1/agreements/" + type, null, onSuccess, onError);
		}

		private void NotFound(string type, Action<Error> onError)
		{
			Logger.Trace();
			// With a null onError the failure is dropped silently; otherwise onError receives
			// Error.NOT_FOUND with a message ending in the type, such as "no page can be shown:
			// currency".
			if (onError != null) {
				onError(new Error(Error.NOT_FOUND, "no page can be shown: " + type));
			}
		}
	}
}
