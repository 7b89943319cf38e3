/*
 * Singleton that shows the app's error dialogs one at a time. Each Show coroutine wraps an
 * ErrorProvider in a request and runs ShowDialog. ShowDialog waits until no dialog is open, claims
 * the flag, and picks the fatal dialog once an API path or the login has failed three times.
 * CloseErrorDialog is the only place the flag is released, so each shown dialog must be closed
 * before another can appear.
 */
using App.Controller;
using App.Controller.Common;
using Sy;
using System.Collections.Generic;
using UnityEngine;
using App.Prefs;

namespace App.Util
{

    public class ErrorManager
        : SySingleton<ErrorManager>
    {
        const int API_RETRY_NUM = 3;
        const int LOGIN_RETRY_NUM = 3;

        public Dictionary<string, ApiState> HttpExecuteState = new Dictionary<string, ApiState>();
        /// <summary>
        /// ApiState is a struct, so changing a field of an entry in HttpExecuteState needs the
        /// modified copy written back into the dictionary.
        /// </summary>
        public struct ApiState
        {
            public int tryCount;
            public bool isWaiting;
            public string rawResult;
            public bool needAuth;
        }
        public bool IsShowingErrorDialog { set; get; }

        public string SuccessRawResult = null;

        public bool IsShowErrorDialog
        {
            get { return isShowErrorDialog; }
        }

        public Stack<System.Collections.IEnumerator> ErrorDialogStack = new Stack<System.Collections.IEnumerator>();

        private bool isShowErrorDialog = false;

        private System.Collections.IEnumerator ShowDialog(ControllerRequest req)
        {
            while (isShowErrorDialog)
            {
                // Waits one physics step at a time until the previous dialog has been closed.
                yield return new WaitForFixedUpdate();
            }

            isShowErrorDialog = true;

            ErrorProvider provider = req.Get<ErrorProvider>("ErrorProviderInst");
            int count = 0;
            if (provider != null && !string.IsNullOrEmpty(provider.UrlPath) && HttpExecuteState.ContainsKey(provider.UrlPath))
            {
                // A path with no recorded state counts as zero tries.
                count = HttpExecuteState[provider.UrlPath].tryCount;
            }

            // Example: a tryCount of 3 for the path, or a third ShowLoginErrorDialog call raising
            // loginErrorCount to 3, loads FatalErrorDialog, which is instantiated anew each time
            // and replaces the cached controller.
            if (count >= API_RETRY_NUM || loginErrorCount >= LOGIN_RETRY_NUM)
            {
                //何回か再トライしてだめだった場合 リトライ不可ダイアログを出す
                string dialogPath = "Prefabs/Global/Dialog/FatalErrorDialog";
                GameObject errorDialogPrefab = Resources.Load(dialogPath) as GameObject;
                GameObject errorDialog = Object.Instantiate(errorDialogPrefab) as GameObject;
                appErrorDialogController = errorDialog.GetComponent<ErrorDialogController>();
            }
            else if (appErrorDialogController == null && count < API_RETRY_NUM)
            {
                // Otherwise the cached controller is reused, whichever prefab it came from. Under
                // Unity, a destroyed controller compares equal to null, so a new ErrorDialog is
                // made in that case.
                string dialogPath = "Prefabs/Global/Dialog/ErrorDialog";
                GameObject errorDialogPrefab = Resources.Load(dialogPath) as GameObject;
                GameObject errorDialog = Object.Instantiate(errorDialogPrefab) as GameObject;
                appErrorDialogController = errorDialog.GetComponent<ErrorDialogController>();
            }

            Global.SceneManager.LoadDialog(appErrorDialogController, req);

            yield break;
        }

        private ErrorDialogController appErrorDialogController = null;
        protected int loginErrorCount = 0;

        public System.Collections.IEnumerator ShowAppVersionUpDialog()
        {
            ControllerRequest req = ControllerRequest.Create("ErrorProviderInst", new ErrorProvider(ErrorActionState.AppVersionUp));
            yield return SyGlobal.BeginCoroutine(ShowDialog(req), false);
        }

        public System.Collections.IEnumerator ShowLoginErrorDialog()
        {
            ControllerRequest req = ControllerRequest.Create("ErrorProviderInst", new ErrorProvider(ErrorActionState.LoginError));
            // The count is raised before the dialog is shown, so the third login error already
            // reaches the retry limit.
            loginErrorCount++;
            yield return SyGlobal.BeginCoroutine(ShowDialog(req), false);
        }

        public System.Collections.IEnumerator ShowErrorDialog(SyApiError error, string urlPath, Dictionary<string, string> postData)
        {
            ControllerRequest req = ControllerRequest.Create("ErrorProviderInst", new ErrorProvider(error, urlPath, postData));
            yield return SyGlobal.BeginCoroutine(ShowDialog(req), false);
        }

        public System.Collections.IEnumerator CloseErrorDialog(bool doDestroy = false)
        {
            if (appErrorDialogController == null)
            {
                isShowErrorDialog = false;
                yield break;
            }
            else if (appErrorDialogController.gameObject.activeSelf == false)
            {
                isShowErrorDialog = false;
                yield break;
            }

            Global.SceneManager.CloseDialog(appErrorDialogController);

            // Waits for the close animation, so the flag is not released while the dialog is still
            // visible.
            while (!appErrorDialogController.IsUnloadAnimationCompleted)
            {
                yield return new WaitForFixedUpdate();
            }

            if (doDestroy)
            {
                Object.DestroyObject(appErrorDialogController.gameObject);
            }

            isShowErrorDialog = false;
        }

        public bool IsWaiting(string urlPath)
        {
            // An unknown path reports not waiting.
            return HttpExecuteState.ContainsKey(urlPath) && HttpExecuteState[urlPath].isWaiting;
        }
    }
}
