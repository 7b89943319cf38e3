// Stand-in for BestHTTP's HTTPManager: the defaults the game sets, and the requests in flight, whose answers are
// handed over on the engine's frame loop.
using System.Collections.Generic;
using UnityEngine;

namespace BestHTTP
{
	public static class HTTPManager
	{
		public static bool KeepAliveDefaultValue = true;
		public static bool IsCachingDisabled;
		public static bool IsCookiesEnabled = true;
		public static bool UseAlternateSSLDefaultValue;

		static readonly List<HTTPRequest> inFlight = new List<HTTPRequest>();
		static HTTPUpdateDelegator pump;

		internal static void Enqueue(HTTPRequest request)
		{
			inFlight.Add(request);
			if (pump == null) {
				var go = new GameObject("HTTP Update Delegator");
				Object.DontDestroyOnLoad(go);
				pump = go.AddComponent<HTTPUpdateDelegator>();
			}
		}

		internal static void OnUpdate()
		{
			if (inFlight.Count == 0) {
				return;
			}
			var requests = inFlight.ToArray();
			inFlight.Clear();
			foreach (var request in requests) {
				request.Deliver();
			}
		}
	}
}
