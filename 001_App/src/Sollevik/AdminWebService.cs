/*
 * Debug call that asks the server to remove the current user, then clears the stored session
 * before reporting success.
 */
using System;

namespace Sollevik
{
	public class AdminWebService : WebService, IAdminService
	{
		public AdminWebService ()
		{
		}

		public void DeleteUser (Action onSuccess, Action<Error> onError)
		{
			Logger.Trace ();
			_Get<Delete> ("/v1/debugs/removeuser", null, (Delete d) => {
				var platformWeb = platform as PlatformWeb;
				if (platformWeb != null) {
					platformWeb.SetSession (null);
				}
				onSuccess ();
			}, onError);
		}
	}
}
