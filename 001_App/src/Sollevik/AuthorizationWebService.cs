/*
 * Authenticates against a web backend in several ways and stores each returned session on the
 * platform object for later reads. Direct flows send device parameters to an authenticate
 * endpoint. Account, social, mail and settings flows build a query string and open it in a WebView
 * that yields a Session. Device login first tries the known device and, on any error, registers a
 * new one. Every request starts from CreateDeviceParameters, and most also add the store via
 * SetStore.
 */
using System;
using System.Collections.Generic;

namespace Sollevik
{
	public class AuthorizationWebService : WebService, IAuthorizationService
	{
		public AuthorizationWebService ()
		{
		}

		public void AuthorizeWithDevice (string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError)
		{
			Logger.Trace ();
			var parameters = CreateDeviceParameters ();
			parameters = SetStore (parameters);
			// Any failure here, not only an unknown device, is kept from onError and instead
			// triggers AuthorizeWithNewDevice, whose own error does reach the caller.
			_Get<Session> ("/v1/authenticates/withDevice", parameters, (Session session) => {
				(platform as PlatformWeb).SetSession (session);
				onSuccess (session);
			}, (Error error) => {
				AuthorizeWithNewDevice(lang, onSuccess, onCancel, onError);
			});
		}

		private void AuthorizeWithNewDevice (string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError) {
			Logger.Trace ();
			var parameters = CreateDeviceParameters ();
			parameters = SetStore (parameters);
			_Post<Session> ("/v1/authenticates/withNewDevice", parameters, (Session session) => {
				(platform as PlatformWeb).SetSession (session);
				onSuccess (session);
			}, onError);
		}

		public void AuthorizeWithAccount (string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError)
		{
			Logger.Trace ();
			var parameters = CreateDeviceParameters ();
			// Each web flow passes a return_url under the unity scheme that matches its page path;
			// this account flow skips SetStore, unlike the social and mail logins.
			parameters.Add ("return_url", "unity://unity//users/login");
			var querystring = _GetQuerystring (parameters);
			var url = GetBaseUrl () + "/users/login?" + querystring;
			var webView = new WebView();
			// The WebView ends in a Session, a cancel or an error; on a session, it is stored
			// before the caller is told.
			webView.Open<Session>(url, (Session session) => {
				(platform as PlatformWeb).SetSession (session);
				onSuccess(session);
			}, onCancel, onError);
		}

		public void LoginByFacebook (string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError)
		{
			Logger.Trace ();
			var parameters = CreateDeviceParameters ();
			parameters = SetStore (parameters);
			parameters.Add ("return_url", "unity://unity//externals/loginby/facebook");
			var querystring = _GetQuerystring (parameters);
			var url = GetBaseUrl () + "/externals/loginby/facebook?" + querystring;
			var webView = new WebView();
			webView.Open<Session>(url, (Session session) => {
				(platform as PlatformWeb).SetSession (session);
				onSuccess(session);
			}, onCancel, onError);
		}

		public void LoginByTwitter (string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError)
		{
			Logger.Trace ();
			var parameters = CreateDeviceParameters ();
			parameters = SetStore (parameters);
			parameters.Add ("return_url", "unity://unity//externals/loginby/twitter");
			var querystring = _GetQuerystring (parameters);
			var url = GetBaseUrl () + "/externals/loginby/twitter?" + querystring;
			var webView = new WebView();
			webView.Open<Session>(url, (Session session) => {
				(platform as PlatformWeb).SetSession (session);
				onSuccess(session);
			}, onCancel, onError);
		}

		public void LoginByMailAddress (string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError)
		{
			Logger.Trace ();
			var parameters = CreateDeviceParameters ();
			parameters = SetStore (parameters);
			parameters.Add ("return_url", "unity://unity//users/enishlogin");
			var querystring = _GetQuerystring (parameters);
			var url = GetBaseUrl () + "/users/enishlogin?" + querystring;
			var webView = new WebView();
			webView.Open<Session>(url, (Session session) => {
				(platform as PlatformWeb).SetSession (session);
				onSuccess(session);
			}, onCancel, onError);
		}

		/// <summary>
		/// Code and password are posted together with the device parameters, without a store entry.
		/// </summary>
		public void AuthorizeWithCode (string code, string password, string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError)
		{
			Logger.Trace ();
			var parameters = CreateDeviceParameters ();
			parameters.Add ("code", code);
			parameters.Add ("password", password);
			_Post<Session> ("/v1/authenticates/withCode", parameters, (Session session) => {
				(platform as PlatformWeb).SetSession (session);
				onSuccess (session);
			}, onError);
		}

		public void Reset (string resetToken, Action<Session> onSuccess, Action onCancel, Action<Error> onError) {
			Logger.Trace ();
			var parameters = CreateDeviceParameters ();
			parameters.Add ("reset_token", resetToken);
			// Exchanges a reset token for a new session, which is stored the same way as the other
			// logins.
			_Post<Session> ("/v1/authenticates/resetGuid", parameters, (Session session) => {
				(platform as PlatformWeb).SetSession (session);
				onSuccess (session);
			}, onError);
		}

		public void AccountSetting (Action onSuccess, Action onCancel, Action<Error> onError)
		{
			Logger.Trace ();
			var parameters = CreateDeviceParameters ();
			parameters.Add("return_url", "unity://unity//users/settings");
			// Needs an existing session, because reading SessionId from a null session throws.
			parameters.Add("session_id", platform.GetSession().SessionId );
			var querystring = _GetQuerystring (parameters);
			var url = GetBaseUrl () + "/users/settings?" + querystring;
			var webView = new WebView();
			// A completed settings page notifies the caller through onSuccess.
			webView.Open<Session>(url, (Session session) => {
				// The returned session is ignored, and the stored session is not replaced.
				onSuccess();
			}, onCancel, onError);
		}

		/// <summary>
		/// Builds the base parameters for every request as a fresh dictionary, so callers can add
		/// keys without affecting other calls, though adding a key already present throws.
		/// </summary>
		private Dictionary<string, object> CreateDeviceParameters () {
			var parameters = new Dictionary<string, object> ();
			parameters.Add ("uiid", ConfigWeb.Uiid);
			parameters.Add ("udid", ConfigWeb.Uiid + "-mock-unity-editer");
			parameters.Add ("udid_type", "secure_udid");
			parameters.Add ("device_model", "Unity");
			parameters.Add ("device_version", UnityEngine.Application.unityVersion);
			return parameters;
		}

		/// <summary>
		/// Picks the web host from ConfigWeb.Region; a region other than the four listed leaves the
		/// base URL empty, so the web flows open only a relative path.
		/// </summary>
		private string GetBaseUrl () {
			var baseUrl = string.Empty;
			if (ConfigWeb.Region.Equals ("jp")) { baseUrl = "https://www-sb.bridge.example";
			} else if (ConfigWeb.Region.Equals ("cn")) { baseUrl = "http://www.bridge.sbcn.example";
			} else if (ConfigWeb.Region.Equals ("hk")) { baseUrl = "http://www.bridge.sbhk.example";
			} else if (ConfigWeb.Region.Equals ("kr")) { baseUrl = "http://www.bridge.sbkr.example";
			}
			return baseUrl;
		}

		/// <summary>
		/// Adds the store key in place and returns the same dictionary: a fixed iOS store value
		/// when ConfigWeb.Platform is "ios", otherwise the configured store. Calling it twice on
		/// one dictionary throws on the duplicate key.
		/// </summary>
		private Dictionary<string, object> SetStore (Dictionary<string, object> parameters) {
			if(ConfigWeb.Platform.Equals("ios")) {
				parameters.Add ("store", "iTunes");
			} else {
				parameters.Add ("store", ConfigUtility.GetWeb ().Store);
			}
			return parameters;
		}
	}
}
