using System;
using System.Collections.Generic;

namespace Sollevik
{
	/// <summary>
	/// Transfer codes, issued and kept by the platform's web API on the game's server, where the
	/// login with a code (/v1/authenticates/withCode) finds them.
	/// </summary>
	public class InheritCodeMockService : WebService, IInheritCodeService
	{
		public void CreateWithPassword(string password, Action<InheritCode> onSuccess, Action<Error> onError)
		{
			Logger.Trace();
			Post("/v1/inheritcodes/create", null, password, onSuccess, onError);
		}

		public void UpdatePassword(string inhertCode, string password, Action<InheritCode> onSuccess, Action<Error> onError)
		{
			Logger.Trace();
			Post("/v1/inheritcodes/update", inhertCode, password, onSuccess, onError);
		}

		private void Post(string path, string code, string password, Action<InheritCode> onSuccess, Action<Error> onError)
		{
			Session session = platform.GetSession();
			if (session == null) {
				onError(new Error(Error.NOT_AUTHENTICATED, "Please login first"));
				return;
			}
			var parameters = new Dictionary<string, object>();
			parameters.Add("session_id", session.SessionId);
			if (code != null) {
				parameters.Add("code", code);
			}
			parameters.Add("password", password);
			_Post<InheritCode>(path, parameters, onSuccess, onError);
		}
	}
}
