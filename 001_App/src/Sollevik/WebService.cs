using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BestHTTP;
using JsonFx;

namespace Sollevik
{
	/// <summary>
	/// Base of the web-backed services: calls the SDK's web API on the game's server domain
	/// (Sy.SyConfig.DomainApp) and hands the JSON answer over as a model, or an Error.
	/// </summary>
	public class WebService
	{
		protected IPlatform platform { get; private set; }

		public WebService()
		{
			platform = Service.GetService<IPlatform>();
		}

		protected void _Get<T>(string path, Dictionary<string, object> parameters, Action<T> onSuccess, Action<Error> onError)
		{
			string url = GetApiUrl(path);
			if (parameters != null && parameters.Count > 0) {
				url += "?" + _GetQuerystring(parameters);
			}
			var request = new HTTPRequest(new Uri(url));
			request.MethodType = HTTPMethods.Get;
			SyGlobal.BeginCoroutine(SendRoutine(request, onSuccess, onError), false);
		}

		protected void _Post<T>(string path, Dictionary<string, object> parameters, Action<T> onSuccess, Action<Error> onError)
		{
			var request = new HTTPRequest(new Uri(GetApiUrl(path)));
			request.MethodType = HTTPMethods.Post;
			if (parameters != null) {
				foreach (var pair in parameters) {
					request.AddField(pair.Key, pair.Value == null ? string.Empty : pair.Value.ToString());
				}
			}
			SyGlobal.BeginCoroutine(SendRoutine(request, onSuccess, onError), false);
		}

		protected string _GetQuerystring(Dictionary<string, object> parameters)
		{
			return string.Join("&", parameters.Select(pair =>
				Uri.EscapeDataString(pair.Key) + "=" + Uri.EscapeDataString(pair.Value == null ? string.Empty : pair.Value.ToString())));
		}

		private string GetApiUrl(string path)
		{
			return "http://" + Sy.SyConfig.DomainApp + path;
		}

		private IEnumerator SendRoutine<T>(HTTPRequest request, Action<T> onSuccess, Action<Error> onError)
		{
			request.Send();
			while (request.State == HTTPRequestStates.Queued || request.State == HTTPRequestStates.Processing) {
				yield return null;
			}

			if (request.Response == null) {
				string message = request.Exception == null ? "No response" : request.Exception.Message;
				if (onError != null) {
					onError(new Error(Error.TIMEOUT, message));
				}
				yield break;
			}

			string body = request.Response.DataAsText;
			int status = request.Response.StatusCode;
			if (status < 200 || status >= 300) {
				if (onError != null) {
					onError(ToError(status, body));
				}
				yield break;
			}

			T model;
			try {
				model = JsonReader.Deserialize<T>(body);
			} catch (Exception e) {
				if (onError != null) {
					onError(new Error(e));
				}
				yield break;
			}
			if (onSuccess != null) {
				onSuccess(model);
			}
		}

		/// <summary>
		/// Reads {"error": {code, message, payload}}; an answer in another shape keeps the HTTP
		/// status as its code.
		/// </summary>
		private static Error ToError(int status, string body)
		{
			var json = Sy.SyMiniJSON.JsonDecode(body) as Hashtable;
			if (json == null) {
				return new Error(status, body);
			}
			var inner = json["error"] as Hashtable;
			if (inner != null) {
				int code = inner["code"] is double ? (int)(double)inner["code"] : status;
				string message = inner["message"] == null ? string.Empty : inner["message"].ToString();
				var payload = inner["payload"] as Hashtable ?? new Hashtable();
				return new Error(code, message, payload);
			}
			return new Error(status, json["message"] == null ? body : json["message"].ToString());
		}
	}

	/// <summary>
	/// Opens an SDK web page (login, account settings) whose end hands back a model. No web view
	/// can be shown on this host, so the page counts as closed by the player.
	/// </summary>
	public class WebView
	{
		public void Open<T>(string url, Action<T> onSuccess, Action onCancel, Action<Error> onError)
		{
			Logger.Trace();
			UnityEngine.Debug.Log("WebView cannot show " + url);
			if (onCancel != null) {
				onCancel();
			}
		}
	}
}
