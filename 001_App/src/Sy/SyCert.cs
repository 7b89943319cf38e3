using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Sy
{
	/// <summary>
	/// The game server's login: its session id (sent as _ss), OAuth token and account flags, kept
	/// in memory and in SyPlayerPrefs. Login trades the platform (Sollevik) session in
	/// App.Global.bridgeSession for them.
	/// </summary>
	public static class SyCert
	{
		public const string LOGIN_PATH = "/user/login";

		private const string SESSION_ID_KEY = "SyCert_SessionId";
		private const string OAUTH_TOKEN_KEY = "SyCert_OauthToken";
		private const string SOLLEVIK_UID_KEY = "SyCert_SollevikUid";
		private const string IS_MIGRATION_KEY = "SyCert_IsMigration";

		private static string sessionId;
		private static string oauthToken;
		private static string sollevikUid;

		public static string SessionId
		{
			get {
				if (sessionId == null) {
					sessionId = SyPlayerPrefs.GetString(SESSION_ID_KEY, string.Empty);
				}
				return sessionId;
			}
			set {
				sessionId = value;
				SyPlayerPrefs.SetString(SESSION_ID_KEY, value);
			}
		}

		public static string OauthToken
		{
			get {
				if (oauthToken == null) {
					oauthToken = SyPlayerPrefs.GetString(OAUTH_TOKEN_KEY, string.Empty);
				}
				return oauthToken;
			}
			private set {
				oauthToken = value;
				SyPlayerPrefs.SetString(OAUTH_TOKEN_KEY, value);
			}
		}

		public static string SollevikUid
		{
			get {
				if (sollevikUid == null) {
					sollevikUid = SyPlayerPrefs.GetString(SOLLEVIK_UID_KEY, string.Empty);
				}
				return sollevikUid;
			}
			private set {
				sollevikUid = value;
				SyPlayerPrefs.SetString(SOLLEVIK_UID_KEY, value);
			}
		}

		/// <summary>
		/// Whether this account has been through the move from the old app (or never needs to).
		/// </summary>
		public static bool IsMigration
		{
			get { return SyPlayerPrefs.GetInt(IS_MIGRATION_KEY, 0) == 1; }
			private set { SyPlayerPrefs.SetInt(IS_MIGRATION_KEY, value ? 1 : 0); }
		}

		public static bool IsLogined()
		{
			return !string.IsNullOrEmpty(SessionId);
		}

		public static YieldInstruction Login()
		{
			return SyGlobal.BeginCoroutine(LoginRoutine(), false);
		}

		private static IEnumerator LoginRoutine()
		{
			// A failed login leaves no session, so IsLogined tells the caller.
			SessionId = string.Empty;

			var postData = new Dictionary<string, string>();
			Sollevik.Session bridge = App.Global.bridgeSession;
			if (bridge != null) {
				postData.Add("guid", bridge.Guid ?? string.Empty);
				postData.Add("session_id", bridge.SessionId ?? string.Empty);
			}

			SyApi api = new SyApi();
			api.NeedAuth = false;
			Hashtable result = null;
			yield return api.Execute(LOGIN_PATH, postData, (SyApiResult apiResult) => {
				result = apiResult.Result;
			}, (SyApiError error) => {
				Debug.LogWarning("SyCert.Login failed: " + error.Code + " " + error.Message);
			});

			if (result == null) {
				yield break;
			}
			OauthToken = ValueOf(result, "oauth_token");
			SollevikUid = ValueOf(result, "sollevik_uid");
			IsMigration = ValueOf(result, "is_migration") == "1" || ValueOf(result, "is_migration") == "True";
			SessionId = ValueOf(result, "session_id");
			SyPlayerPrefs.Save();
		}

		private static string ValueOf(Hashtable table, string key)
		{
			object value = table[key];
			return value == null ? string.Empty : value.ToString();
		}
	}
}
