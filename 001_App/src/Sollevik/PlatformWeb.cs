/*
 * Keeps the current session in memory and answers platform queries for the web services. The
 * session starts null and changes only through SetSession. Guid, language and app version come
 * from random strings, the country is fixed, and the store depends on the runtime platform.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Sollevik
{
	public class PlatformWeb : IPlatform
	{
		string googleIABKey;
		private Session session = null;

		public PlatformWeb () { }

		public void Init()
		{
			Logger.Trace ();
		}

		public Session GetSession()
		{
			return this.session;
		}

		public string GetGuid () {
			return Generator.RandomString (8);
		}
		public string GetLanguage () {
			return Generator.RandomString (2);
		}

		public string GetStore () {
			if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer) {
				return "iTunes";
			}
			var configWeb = ConfigUtility.GetWeb ();
			return configWeb.Store;
		}

		public string GetAppVersion () {
			return Generator.RandomString (3);
		}
			
		public void SetSession (Session session)
		{
			this.session = session;
		}

		public string GetCountry () {
			Logger.Trace ();
			return "jp";
		}
	}
}
