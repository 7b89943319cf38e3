using System;

namespace Sollevik
{
	/// <summary>
	/// The legal texts come from the platform, and none ships with this host: every request
	/// answers NOT_FOUND.
	/// </summary>
	public class AgreementMockService : IAgreementService
	{
		public void GetUsePolicy(Action<Agreement> onSuccess, Action<Error> onError) { NotFound("usepolicy", onError); }
		public void GetTradeLaw(Action<Agreement> onSuccess, Action<Error> onError) { NotFound("tradelaw", onError); }
		public void GetPrivacyPolicy(Action<Agreement> onSuccess, Action<Error> onError) { NotFound("privacypolicy", onError); }
		public void GetCurrency(Action<Agreement> onSuccess, Action<Error> onError) { NotFound("currency", onError); }

		public void ShowUsePolicy(Action<Model> onClose, Action<Error> onError) { NotFound("usepolicy", onError); }
		public void ShowTradeLaw(Action<Model> onClose, Action<Error> onError) { NotFound("tradelaw", onError); }
		public void ShowPrivacyPolicy(Action<Model> onClose, Action<Error> onError) { NotFound("privacypolicy", onError); }
		public void ShowCurrency(Action<Model> onClose, Action<Error> onError) { NotFound("currency", onError); }

		private void NotFound(string type, Action<Error> onError)
		{
			Logger.Buzz();
			if (onError != null) {
				onError(new Error(Error.NOT_FOUND, "no agreement text: " + type));
			}
		}
	}
}
