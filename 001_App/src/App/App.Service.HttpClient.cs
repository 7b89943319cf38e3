/*
 * Runs one API call as a coroutine and keeps its outcome for later reading. Execute starts
 * ExecuteRoutine on the global coroutine runner. ExecuteRoutine shows a loading view, runs an
 * SyApi request with OnApiSuccess and OnApiError as callbacks, and then waits while the shared
 * ErrorManager reports the path as waiting. HttpExecuteState in that ErrorManager is keyed by path
 * and shared by every client instance: OnApiError creates or updates the entry and starts or
 * stacks an error dialog, OnApiSuccess stores a retried result in it, and GetRawResult consumes
 * it. Callers yield on Execute before reading GetRawResult, GetResult or GetError.
 */
using Sy;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace App
{
    namespace Service
    {
        public class HttpClient
        {
            // これで結果を保持しておけばあとでパースするだけで良いようになる
            protected string rawResult;

            // エラーの場合
            protected SyApiError error;

            // POST の場合、投げたデータを何かしら修正してから投げることがあるので、投げたデータを保持しておく
            protected string urlPath;


			/// <summary>
			/// Kept so that OnApiError can hand the sent fields, together with urlPath, to the
			/// error dialog.
			/// </summary>
			protected Dictionary<string, string> postData;


			/// <summary>
			/// This is a singleton instance, so its HttpExecuteState is shared across all clients,
			/// and two requests with the same urlPath share one entry.
			/// </summary>
			protected App.Util.ErrorManager errorMgr = SySingleton<App.Util.ErrorManager>.GetInstance();


            // api認証を行うかどうか。初期は認証する
			public bool NeedAuth = true;

            /// <summary>
            /// http通信を行う
            /// </summary>
            /// <param name="path">pathのみ。プロトコル・ドメイン情報は含めない</param>
            /// <param name="postData">POSTする場合必要</param>
            /// <returns></returns>
            public YieldInstruction Execute(string path, Dictionary<string, string> postData = null)
            {
                return SyGlobal.BeginCoroutine(ExecuteRoutine(path, postData), false);
            }

            private IEnumerator ExecuteRoutine(string path, Dictionary<string, string> postData)
            {
                // A full URL on the app domain is cut down to its bare path, so the
                // HttpExecuteState key is the same whichever form the caller passed.
                if (path.StartsWith ("http://" + SyConfig.DomainApp)) {
                    path = path.Replace ("http://" + SyConfig.DomainApp, string.Empty);
                }

                this.urlPath = path;
                this.postData = postData;

                // These are reset so that a result or error from an earlier Execute on the same
                // instance does not carry over.
                this.rawResult = null;
                this.error = null;

				SceneLoadingSSView.GetInstance().WaitAndShow();

				SyApi api = new SyApi(null, null);
				api.NeedAuth = NeedAuth;
                // The coroutine yields until SyApi finishes; one of the two callbacks runs during
                // this wait.
                yield return api.Execute(path, postData,
					OnApiSuccess,
					OnApiError
                );

                SceneLoadingSSView.GetInstance().CancelAndHide();

                // The direct result is kept even after an error; GetRawResult may later replace it
                // with a retried result from HttpExecuteState.
                this.rawResult = api.RawResult;

                // The caller stays suspended, polling once per fixed update, for as long as the
                // ErrorManager reports this path as waiting.
                while (errorMgr.IsWaiting(urlPath))
                {
                    // On maintenance or a version change, OnApiError has already started a scene
                    // change, so the result is dropped and the wait ends.
                    if (error.IsMaintenance() || error.IsVersionChange()){
 						rawResult = null;
					    yield break;
					}
					yield return new WaitForFixedUpdate();
                }
            }

            /// <summary>
            /// 結果の生データを取得する。
            /// 200だった場合には json文字列。
            /// </summary>
            /// <returns></returns>
            public string GetRawResult()
			{
				// A stored HttpExecuteState result for this path wins over the direct one; an
				// entry left by an unretried failure gives null. The entry is removed so it is
				// read only once. If other paths still have entries, one stacked error dialog is
				// popped and started, so queued dialogs run one after another.
				string rawResult = this.rawResult;
				if (errorMgr.HttpExecuteState.ContainsKey (urlPath))
				{
					rawResult = errorMgr.HttpExecuteState[urlPath].rawResult;
					errorMgr.HttpExecuteState.Remove (urlPath);
					
					if (errorMgr.HttpExecuteState.Count > 0)
					{
						if (errorMgr.ErrorDialogStack.Count > 0)
						{
							SyGlobal.BeginCoroutine(errorMgr.ErrorDialogStack.Pop(), false);
						}
					}
				}
				return rawResult;
            }

            /// <summary>
            /// 指定の型にパースされたオブジェクトを得る。
            /// </summary>
            /// <typeparam name="T"></typeparam>
            /// <returns></returns>
            public T GetResult<T>()
			{
				// Callers in these services treat a null return as a failed call.
				string rawData = GetRawResult();
				return Util.Util.JsonDeserializeSafely<T>(rawData);
            }

            /// <summary>
            /// エラーの場合は理由がわかる。
            /// </summary>
            /// <returns></returns>
            public SyApiError GetError()
            {
                return error;
            }

			/// <summary>
			/// Only a path that already has an entry (one that failed before) is updated. The
			/// retried body is stored for GetRawResult, and the wait is marked as over. A path with
			/// no entry records nothing here.
			/// </summary>
			private void OnApiSuccess(SyApiResult apiResult)
			{
				if (errorMgr.HttpExecuteState.ContainsKey(urlPath)){
					var state = errorMgr.HttpExecuteState[urlPath];
					state.rawResult = apiResult.RawResult;
					state.isWaiting = false;
					state.tryCount = 0;
					errorMgr.HttpExecuteState[urlPath] = state;
				}
			}

			/// <summary>
			/// A first failure adds an entry with tryCount 1; each later failure increments
			/// tryCount and clears the stored result. After that, maintenance loads the maintenance
			/// scene, a version change reloads "Top" with IsChangeMasterVersion set, and any other
			/// error builds a dialog routine.
			/// </summary>
			private void OnApiError(SyApiError error)
			{
				this.error = error;
				App.Util.ErrorManager.ApiState state;
				if (errorMgr.HttpExecuteState.TryGetValue(urlPath, out state)){
					state.isWaiting = true;
					state.tryCount++;
					state.rawResult = null;
					errorMgr.HttpExecuteState[urlPath] = state;
				} else {
					state = new App.Util.ErrorManager.ApiState
					{
						isWaiting = true,
						tryCount = 1,
						needAuth = NeedAuth
					};
					errorMgr.HttpExecuteState.Add(urlPath, state);
				}
				if(this.error.IsMaintenance()){
					Global.SceneManager.LoadMaintenance(error);
				}else if(this.error.IsVersionChange()){
					Global.SceneManager.LoadScene("Top", App.Controller.ControllerRequest.Create("IsChangeMasterVersion",true));
				} else {
					var routine = errorMgr.ShowErrorDialog(error, urlPath, postData);
					// The dialog starts at once when the path has an entry or no dialog is
					// showing; otherwise it is pushed onto ErrorDialogStack for GetRawResult to
					// pop.
					if(errorMgr.HttpExecuteState.ContainsKey(urlPath) || !errorMgr.IsShowErrorDialog)
					{
						SyGlobal.BeginCoroutine(routine, false);
					}
					else
					{
						errorMgr.ErrorDialogStack.Push(routine);
					}
				}
			}



        }
    }
}
