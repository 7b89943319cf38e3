/*
 * Sends HTTP API requests through BestHTTP and turns each JSON reply into a Hashtable result or a
 * SyApiError. A caller constructs SyApi with a domain and protocol, then calls Execute, which
 * starts ExecuteRoutine as a coroutine. Run builds the URL through GetApiUrl and ATSUrl and adds
 * headers, including an optional OAuth signature; the routine waits each frame until the request
 * finishes, and AnalyzeApiResult sorts the outcome by status code. Ok calls onSuccess,
 * ConnectionFailed tries again up to RetryCount times, and Unauthorized triggers a single re-login
 * shared by all instances, after which a new SyApi resends the request. The request, result, error
 * and callbacks fields belong to one instance and are replaced on every Execute.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BestHTTP;

namespace Sy
{
    public class SyApi
    {
        public const string HTTP_PROTOCOL = "http";
        public const string HTTPS_PROTOCOL = "https";
        public const float RequestTimeoutDefault = 20f;
        public const string RESOURCE_DOMAIN = "resources.example";
        /// <summary>
        /// If the JSON "message" equals this value, AnalyzeApiResult reports Unauthorized whatever
        /// the HTTP status was.
        /// </summary>
        private const string AUTH_FAIL_MESSAGE = "auth_fail";

        public static float RequestTimeout = RequestTimeoutDefault;
        /// <summary>
        /// Static and incremented on every attempt by every instance; requestId copies it so that
        /// request and response log lines can be paired.
        /// </summary>
        public static int requestCount = 0;
        protected int requestId = 0;
        protected HTTPRequest request;

        protected string method;
        protected bool showAlert;
        /// <summary>
        /// Makes AnalyzeApiResult run only once per response; ExecuteRoutine resets it before
        /// analysing each attempt.
        /// </summary>
        protected bool isAnalyzed = false;

        protected string userAgent;
        protected string rawResult;
        protected Hashtable result;
        protected SyApiError error;

        protected string domain;
        protected string protocol;

        public bool NeedAuth {
            get { return needAuth; }
            set { needAuth = value; }
        }

        public bool SendOAuthHeader {
            get { return sendOAuthHeader; }
            set { sendOAuthHeader = value; }
        }

        public bool ShowAlert {
            get { return showAlert; }
            set { showAlert = value; }
        }

        public int RetryCount {
            get { return retryCount; }
            set { retryCount = value; }
        }

        /// <summary>
        /// Analyses lazily on first access; when analysis leaves result null, later reads call
        /// GetResult again, but it returns at once because isAnalyzed is already set.
        /// </summary>
        protected Hashtable Result {
            get {
                if (result == null) {
                    result = GetResult();
                }
                return result;
            }
        }

        /// <summary>
        /// Static, so while one instance is re-logging in, other instances that get Unauthorized
        /// skip the login and report the error. It is cleared by any Ok response with needAuth set
        /// or by a failed login.
        /// </summary>
        private static bool reAuthentication = false;
        protected bool needAuth = true;
        public bool sendOAuthHeader = true;
        protected int retryCount = 3;

        private Action<SyApiResult> onSuccess;
        private Action<SyApiError> onError;
        
        /// <summary>
        /// Reads the response body on first access and caches it; it stays null until a response
        /// exists.
        /// </summary>
        public string RawResult {
            get {
                if (rawResult == null && request != null && request.Response != null) {
                    rawResult = request.Response.DataAsText;
                }

                return rawResult;
            }
        }

        public static string ATSUrl(string url) {
            if (SyConfig.environment == AppConfig.Environment.DEVELOPMENT) {
                if (UnityEngine.Debug.isDebugBuild) {
                    if (url.StartsWith("http://")) {
                        Debug.LogWarning("ATS warning. connect " + url);
                    }
                }
                return url;
            }

            url = url.Replace("http://", "https://");
            if (UnityEngine.Debug.isDebugBuild) {
                if (url.StartsWith("http://")) {
                    Debug.LogWarning("ATS warning. connect " + url);
                }
            }
            
            
            return url;
        }

        /// <summary>
        /// protocol defaults to http and domain defaults to DomainApp or DomainAppSSL to match it.
        /// Debug builds downgrade to http on DomainApp only when the domain is DomainAppSSL; any
        /// other https domain passed in stays https. The HTTPManager flag set here is global and
        /// affects every request.
        /// </summary>
        public SyApi (string domain = null, string protocol = null)
        {
            if (protocol == null) {
                protocol = HTTP_PROTOCOL;
            }

            if (domain == null) {
                if (protocol == HTTP_PROTOCOL) {
                    domain = SyConfig.DomainApp;
                } else {
                    domain = SyConfig.DomainAppSSL;
                }
            }
            
            if (UnityEngine.Debug.isDebugBuild && protocol == HTTPS_PROTOCOL && domain == SyConfig.DomainAppSSL) {
                domain = SyConfig.DomainApp;
                protocol = HTTP_PROTOCOL;
            }

            this.domain = domain;
            this.protocol = protocol;
            this.userAgent = SyDevice.GetPlatform();
            
            HTTPManager.UseAlternateSSLDefaultValue = true;
        }

        public string GetApiUrl(string path)
        {
            string apiUrl = string.Empty;

            if (domain == SyConfig.DomainImg) {
                apiUrl = GetProductionResourceUrl(path, SyServerConfig.ImageRevision);
            } else {
                apiUrl = protocol + "://" + domain + GetVersionPath() + path;
            }

            if (apiUrl.Contains("?")) {
                apiUrl += "&";
            } else {
                apiUrl += "?";
            }
            
            apiUrl += "format=json&_pf=" + SyDevice.GetPlatform();
            
            if (needAuth) {
                apiUrl += "&_ss=" + SyCert.SessionId;
            }
            
            return apiUrl;
        }

        /// <summary>
        /// Empty in debug builds unless IsEnabledDebugAtProduction is set; dots become underscores,
        /// so "1.2.3" gives "/v1_2_3". Run removes this segment again before signing.
        /// </summary>
        private string GetVersionPath()
        {
            bool enabled = (UnityEngine.Debug.isDebugBuild == false || SyConfig.IsEnabledDebugAtProduction);

            return enabled ? "/v" + SyServerConfig.CurrentAppVersion.Replace(".","_") : string.Empty;
        }

        /// <summary>
        /// Debug builds that do not use the uploading system leave out the "/v" version segment;
        /// the other two branches include it.
        /// </summary>
        public static string GetProductionResourceUrl(string path, string version)
        {
            string apiUrl = string.Empty;

            if (SyConfig.UseImageUploadingSystem == true) {
                if(SyConfig.AppId == "your-app-id"){
                    apiUrl = "http://resources.example/v" + version + "/%40noop/your-app-path" + path;
                } else {
                    apiUrl = "http://resources.example/v" + version + "/%40noop/" + SyConfig.AppId + path;
                }
            }
            else if (UnityEngine.Debug.isDebugBuild) {
                apiUrl = "http://" + SyConfig.DomainImg + path;
            } else {
                apiUrl = "http://" + SyConfig.DomainImg + "/v" + version + path;
            }

            return apiUrl;
        }

        /// <summary>
        /// Creates the request and replaces the request field without sending it. BestHTTP retries
        /// are disabled because ExecuteRoutine does its own retrying; both timeouts use the
        /// constant RequestTimeoutDefault, which is 20 seconds.
        /// </summary>
        protected HTTPRequest Run (string path, Dictionary<string, string> postData)
        {
            string apiUrl = GetApiUrl(path);
            SyDebug.Log("url:" + path);
            
            HTTPManager.KeepAliveDefaultValue = false;
            HTTPManager.IsCachingDisabled = true;
            HTTPManager.IsCookiesEnabled = false;
            
            request = new HTTPRequest(new Uri(ATSUrl(apiUrl)));
            request.DisableRetry = true;
            request.ConnectTimeout = TimeSpan.FromSeconds(RequestTimeoutDefault);
            request.Timeout = TimeSpan.FromSeconds(RequestTimeoutDefault);

            // A null postData means GET; any dictionary, even an empty one, means POST with each
            // pair added as a form field.
            if (postData == null) {
                request.MethodType = BestHTTP.HTTPMethods.Get;
            } else {
                request.MethodType = BestHTTP.HTTPMethods.Post;

                request.FormUsage = BestHTTP.Forms.HTTPFormUsage.Unity;
                foreach (KeyValuePair<string,string> pair in postData) {
                    request.AddField(pair.Key, pair.Value);
                }
            }

            //UA生成
            request.AddHeader("User-Agent", string.Format("{0} {1} {2}", App.Device.DeviceModel, userAgent, App.Device.OSVersion));
            
            //Content-Language
            request.AddHeader("Content-Language", LanguagePlugin.CurrentLanguage());

            // Must come after MethodType is set, because the method name in upper case (for
            // example "POST") is signed. The signed URL has domain+version replaced by domain
            // alone, so the signature covers the URL without the version.
            if (SendOAuthHeader) {
                string authorization = SySingleton<SyOAuth>.GetInstance().GenerateAuthorizationHeader(new Uri(apiUrl.Replace(domain + GetVersionPath(), domain)),
                    SyConfig.ConsumerKey, SyConfig.ConsumerSecret, SyCert.OauthToken, request.MethodType.ToString().ToUpper(), postData);
                request.AddHeader("Authorization", authorization);
            }

            return request;
        }

        protected Hashtable GetResult()
        {
            AnalyzeApiResult();
            return result;
        }

        /// <summary>
        /// Each check returns early and leaves result null with error set. error is set on every
        /// path, and a code of Ok is how success is signalled. Timeouts are checked before the
        /// null-response check, so a timed-out request is reported as RequestTimeout, not
        /// ConnectionFailed.
        /// </summary>
        protected void AnalyzeApiResult()
        {
            if (isAnalyzed) {
                return;
            }
            isAnalyzed = true;

            result = null;

            if (request == null) {
                error = new SyApiError(HttpStatusCode.Unknown, "No request");
                Debug.Log("request is null");
                return;
            }

            if (request.State == HTTPRequestStates.TimedOut || request.State == HTTPRequestStates.ConnectionTimedOut) {
                error = new SyApiError(HttpStatusCode.RequestTimeout, "Request Timeout");
                Debug.Log("time out:" + request.State);
                return;
            }

            if (request.Response == null) {
                string error_message = (request.Exception == null) ? "No response" : request.Exception.Message;
                error = new SyApiError(HttpStatusCode.ConnectionFailed, error_message);
                Debug.Log("response is null");
                return;
            }

            string responseBody = request.Response.DataAsText;
            if (responseBody == null || responseBody.Trim().Length == 0) {
                error = new SyApiError(HttpStatusCode.EmptyResponse, "Empty response");
                Debug.Log("response body is null or empty");
                return;
            }

            SyDebug.Log(requestId + " - Response: " + responseBody);
            
            result = (Hashtable)SyMiniJSON.JsonDecode(responseBody);

            // A null decode is treated as a parse failure.
            if (result == null) {
                //情報流失防止
                string message = SyText.Get("system_error_message");
                if (UnityEngine.Debug.isDebugBuild) {
                     message = "json parse error:\n" + request.Uri.AbsoluteUri;
                }
                error = new SyApiError(HttpStatusCode.ParserFailed, message);
                return;
            }

            // The HTTP status is used unless the body contains "error". A 200 reply with
            // {"error":"123","message":"x"} gives code 123 with ApplicationError, {"error":"abc"}
            // fails to parse and falls back to 110000, and the message "auth_fail" forces
            // Unauthorized.
            var statusCode = (HttpStatusCode)request.Response.StatusCode;
            if (result.Contains("error")) {
                string message = SyText.Get("system_error_message");
                if (result.Contains("message")) {
                    message = result["message"].ToString();
                }

                if (message == AUTH_FAIL_MESSAGE) {
                    statusCode = HttpStatusCode.Unauthorized;
                } else if (statusCode == HttpStatusCode.Ok) {
                    statusCode = HttpStatusCode.ApplicationError;
                }

                int code;
                try {
                    code = int.Parse(result["error"].ToString());
                }
                catch (FormatException) {
                    code = 110000;
                }

                error = new SyApiError(code, statusCode, message);
            } else {
                // With no "error" key the raw HTTP status decides: 200 is success, while a status
                // such as 500 reaches the default branch of ExecuteRoutine.
                error = new SyApiError(statusCode, string.Empty);
            }
        }

        /// <summary>
        /// The returned instruction lets a calling coroutine yield until the whole call, including
        /// retries and any re-login, has finished.
        /// </summary>
        public YieldInstruction Execute(string path, Action<SyApiResult> onSuccess, Action<SyApiError> onError = null)
        {
            return SyGlobal.BeginCoroutine(ExecuteRoutine(path, null, onSuccess, onError), false);
        }

        public YieldInstruction Execute(string path, Dictionary<string, string> postData, Action<SyApiResult> onSuccess,
            Action<SyApiError> onError = null)
        {
            return SyGlobal.BeginCoroutine(ExecuteRoutine(path, postData, onSuccess, onError), false);
        }

        /// <summary>
        /// The callbacks are stored in fields so that resumeFailedRequest can pass them on. Only
        /// ConnectionFailed leads to another attempt; timeouts take the default branch and fail at
        /// once. If retryCount is 0 the loop is skipped and onError receives whatever error holds,
        /// which is null on a new instance.
        /// </summary>
        protected IEnumerator ExecuteRoutine(string path, Dictionary<string, string> postData, Action<SyApiResult> onSuccess, Action<SyApiError> onError = null)
        {
            this.onSuccess = onSuccess;
            this.onError = onError;

            for (var trys = 0; trys < retryCount; trys++) {
                requestCount++;
                requestId = requestCount;
                SyDebug.Log(requestId + " - Request " + path);
                request = Run(path, postData);
                request.Send();

                // Polls once per frame until BestHTTP has finished with the request.
                while (request.State == HTTPRequestStates.Processing || request.State == HTTPRequestStates.Queued) {
                    yield return new WaitForEndOfFrame();
                }

                // Reset so that this attempt's response is analysed fresh and not served from the
                // previous attempt.
                isAnalyzed = false;
                result = GetResult();
                
                switch (error.Code) {
                case HttpStatusCode.Ok:
                    SyDebug.Log(requestId + " - Ok");

                    if (needAuth) {
                        // 再認証完了
                        reAuthentication = false;
                    }

                    if (onSuccess != null) {
                        onSuccess(new SyApiResult(result, RawResult));
                    }
                    yield break;

                case HttpStatusCode.Unauthorized:
                    Debug.LogWarning(requestId + " - Error: " + error.Code + " Message: " + error.Message);
                    // While the resent request runs, reAuthentication stays true, so a second
                    // Unauthorized from it goes straight to onError and no login loop starts. If
                    // the first Login fails, BridgeLogin is tried and Login runs again only when
                    // it reports true.
                    if(needAuth && !reAuthentication) {
                        reAuthentication = true;

                        //認証
                        yield return SyCert.Login();
                        if(!SyCert.IsLogined()) {

                            bool isAuth = false;
                            IEnumerator enumerator = App.AppInitialize.BridgeLogin(new Action<bool>((r) => {
                                isAuth = r;
                            }));
                            yield return SyGlobal.BeginCoroutine(enumerator, false);
                            if(isAuth) {
                                yield return SyCert.Login();
                            }
                        }

                        if(SyCert.IsLogined()) {
                            yield return SyServerConfig.Initialize();

                            // The check aborts only when onError is set; without it, the request
                            // is resent even after a version change.
                            if (App.Global.VersionManager.IsChangedAnyVersion() && onError != null) {
                                onError(new SyApiError(980000, HttpStatusCode.ApplicationError, "versions does not match."));
                                yield break;
                            }

                            //認証が通ったらリクエスト再送
                            yield return SyGlobal.BeginCoroutine(resumeFailedRequest(path, postData), false);
                            yield break;
                        } else {
                            // 失敗したので再認証状態を解除
                            reAuthentication = false;
                        }
                    }

                    if (onError != null) {
                        onError(error);
                    }
                    yield break;

                // break leaves only the switch, so the next attempt starts straight away with no
                // delay; after the last attempt, onError gets this error.
                case HttpStatusCode.ConnectionFailed:
                    Debug.LogWarning(requestId + " - Error: " + error.Code + " Message: " + error.Message);
                    break;

                case HttpStatusCode.ApplicationError:
                    Debug.LogWarning(requestId + " - Error: " + error.Code + " Message: " + error.Message);
                    if (onError != null) {
                        onError(error);
                    }
                    yield break;

                default:
                    Debug.LogWarning(requestId + " - Error: " + error.Code + " Message: " + error.Message);
                    if (onError != null) {
                        onError(error);
                    }
                    yield break;
                }
            }

            if (onError != null) {
                onError(error);
            }
        }

        /// <summary>
        /// Copies the settings to a new instance and hands it the caller's callbacks, so the new
        /// instance calls onSuccess or onError directly. Its outcome fields are then copied back,
        /// so this instance reflects the resent request.
        /// </summary>
        private IEnumerator resumeFailedRequest(string path, Dictionary<string, string> postData)
        {
            var api = new SyApi(domain, protocol) { NeedAuth = needAuth, SendOAuthHeader = sendOAuthHeader, ShowAlert = showAlert, RetryCount = retryCount };
            yield return api.Execute(path, postData, onSuccess, onError);
            rawResult = api.rawResult;
            result = api.result;
            error = api.error;
        }

    }
}
