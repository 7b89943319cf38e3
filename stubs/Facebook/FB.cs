// Stand-in for the Facebook SDK's FB: it initialises, but nobody is signed in on this machine and login is
// reported as cancelled.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST,
	}
}

public class FBResult
{
	internal FBResult(string text, string error)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }
	public string Error { get; private set; }
	public Texture2D Texture { get; private set; }
}

public static class FB
{
	public static bool IsInitialized { get; private set; }

	// No account can sign in here, so there is never a session or a token.
	public static bool IsLoggedIn { get { return false; } }
	public static string AccessToken { get { return ""; } }

	public static void Init(Action onInitComplete, string appID, bool cookie = true, bool logging = true, bool status = true, bool xfbml = false, bool frictionlessRequests = false)
	{
		IsInitialized = true;
		if (onInitComplete != null) {
			onInitComplete();
		}
	}

	public static void ActivateApp()
	{
	}

	public static void Login(string scope, Action<FBResult> callback)
	{
		if (callback != null) {
			callback(new FBResult(null, null));
		}
	}

	public static void Logout()
	{
	}

	public static void API(string query, Facebook.HttpMethod method, Action<FBResult> callback, Dictionary<string, string> formData)
	{
		if (callback != null) {
			callback(new FBResult(null, "not logged in"));
		}
	}
}
