using System;

namespace Sollevik
{
	/// <summary>
	/// Twitter through the platform: nobody can sign in to Twitter here, so every call answers
	/// "not logged in".
	/// </summary>
	public class SnsMockService : ISnsService
	{
		public void ConnectToTwitter(Action<Model> onSuccess, Action<Error> onError) { NotLoggedIn(onError); }
		public void DisconnectTwitter(Action<Delete> onSuccess, Action<Error> onError) { NotLoggedIn(onError); }
		public void GetTwitterInfo(Action<UserSNS> onSuccess, Action<Error> onError) { NotLoggedIn(onError); }
		public void PostToTwitter(string message, Action<Model> onSuccess, Action<Error> onError) { NotLoggedIn(onError); }

		private void NotLoggedIn(Action<Error> onError)
		{
			Logger.Trace();
			if (onError != null) {
				onError(new Error(Error.NOT_AUTHENTICATED, "not logged in to twitter"));
			}
		}
	}
}
