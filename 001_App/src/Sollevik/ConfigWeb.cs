/*
 * Supplies the web SDK's settings. Region and Store are plain statics a caller may change before
 * use, and Platform is derived from the running platform. ConfigUtility.GetWeb copies all four,
 * Uiid included, into a fresh WebConfig on each call.
 */
using UnityEngine;

namespace Sollevik
{
	/// <summary>
	/// The web SDK's settings. Uiid identifies this install: made once and kept in PlayerPrefs.
	/// </summary>
	public static class ConfigWeb
	{
		private const string UIID_KEY = "Sollevik_Uiid";

		public static string Region = "jp";
		public static string Store = "GooglePlay";

		public static string Platform
		{
			// Any platform other than iPhone, including the editor and desktop, reports "android".
			get { return Application.platform == RuntimePlatform.IPhonePlayer ? "ios" : "android"; }
		}

		public static string Uiid
		{
			get {
				if (!PlayerPrefs.HasKey(UIID_KEY)) {
					PlayerPrefs.SetString(UIID_KEY, System.Guid.NewGuid().ToString());
					PlayerPrefs.Save();
				}
				return PlayerPrefs.GetString(UIID_KEY, string.Empty);
			}
		}
	}

	public static class ConfigUtility
	{
		public static WebConfig GetWeb()
		{
			var config = new WebConfig();
			config.Region = ConfigWeb.Region;
			config.Platform = ConfigWeb.Platform;
			config.Store = ConfigWeb.Store;
			config.Uiid = ConfigWeb.Uiid;
			return config;
		}
	}
}
