/*
 * Shows an error dialog and, when its button is pressed, carries out the recovery that the error's
 * action state asks for. OnLoad reads an ErrorProvider from the request, hides and locks the
 * loading screen, and binds the message, code, code visibility and button text through the
 * dispatcher. OnButtonClick unlocks the loading screen, clears the ErrorManager's showing flag,
 * and then retries the failed request, reloads the scene, returns to the Top scene or opens the
 * download page. Every outcome except the download page then closes the dialog through the
 * ErrorManager. The showing flag is set again once the load animation finishes, and
 * IsUnloadAnimationCompleted turns true only after the dialog history has been updated on unload.
 */
using System.Collections;
using App.Util;
using Sy;

namespace App.Controller.Common
{

    public class ErrorDialogController : DialogController
    {

        /// <summary>
        /// アンロードアニメーションが完了したかどうか
        /// </summary>
        public bool IsUnloadAnimationCompleted { get; protected set; }

        /// <summary>
        /// エラー情報
        /// </summary>
        private ErrorProvider errorProviderInst;

        #region monobehaviour_field

        [UnityEngine.SerializeField]
        protected UITable uitableBody;
        [UnityEngine.SerializeField]
        protected View.Common.ButtonManagerView btnManager;

        #endregion

        /// <summary>
        /// 開始
        /// </summary>
        public override IEnumerator Start()
        {
            // Turns off the base dialog's loading indicator for this dialog.
            this.isShowLoadingIndicator = false;
            yield break;
        }

        /// <summary>
        /// ロード
        /// </summary>
        public override IEnumerator OnLoad(ControllerRequest request)
        {
            // The loading screen is hidden and locked here, and OnButtonClick unlocks it and shows
            // it again; the AppVersionUp branch restores this locked state.
            SceneLoadingSSView loadindSSView = SceneLoadingSSView.GetInstance();
            loadindSSView.Hide();
            loadindSSView.locked = true;

            // Buttons are disabled in OnButtonClick, so they are enabled here for each new load.
            btnManager.Enable();

            this.IsUnloadAnimationCompleted = false;
            errorProviderInst = request.Get<ErrorProvider>("ErrorProviderInst");

            //エラーコード表示可否
            bool isShowErrorCode;

            //AppVersionUpとLoginErrorの時は、エラーコードは表示しない
            if (errorProviderInst == null
                || errorProviderInst.ErrorActionState == ErrorActionState.AppVersionUp
                || errorProviderInst.ErrorActionState == ErrorActionState.LoginError)
            {
                isShowErrorCode = false;
            }
            else
            {
                isShowErrorCode = true;
            }

            if (errorProviderInst != null)
            {
                // Values are bound only when a provider was passed; otherwise the view keeps
                // whatever it already shows.
                dispatcher.Set("ErrorMessage", errorProviderInst.ErrorMessage);
                dispatcher.Set("ErrorCode", errorProviderInst.ErrorCode.ToString());
				dispatcher.Set("IsShowErrorCode", isShowErrorCode);
                dispatcher.Set("ResumeButtonText", errorProviderInst.ResumeButtonText);
                dispatcher.Notify();
                // The table is repositioned after the texts change so its rows are laid out for
                // the new sizes.
                uitableBody.Reposition();
            }
            yield break;
        }

        /// <summary>
        /// ボタンクリック
        /// </summary>
        public void OnButtonClick()
        {
            // Undoes what OnLoad did to the loading screen and clears the showing flag before
            // acting, because most branches leave the dialog.
            SceneLoadingSSView loadindSSView = SceneLoadingSSView.GetInstance();
            loadindSSView.locked = false;
            loadindSSView.Show();
            SySingleton<ErrorManager>.Instance.IsShowingErrorDialog = false;
            btnManager.Disable();

            // RetryUrl clears the loading-scene flag and re-sends the stored request on a
            // coroutine started through SyGlobal rather than on this component.
            switch (errorProviderInst.ErrorActionState)
            {
                case ErrorActionState.RetryUrl:
                    loadindSSView.ForceIsLoadingSceneFalse();
                    SyGlobal.BeginCoroutine(RetryUrl());
                    break;
                case ErrorActionState.ReloadScene:
                    // Before the scene changes, CancelWait clears the waiting mark the
                    // ErrorManager keeps for the failed URL, and then the error reload flags are
                    // set.
                    CancelWait();
                    Global.SceneManager.IsReloadSceneEnable = true;
                    Global.UserService.IsErrorReloadOwnUser = true;
                    Global.SceneManager.IsErrorChangeScene = true;
                    Global.SceneManager.ReloadScene();
                    break;
                case ErrorActionState.AppRestart:
                case ErrorActionState.LoginError:
                    CancelWait();
                    Global.UserService.IsErrorReloadOwnUser = true;
                    Global.SceneManager.IsErrorChangeScene = true;
                    Global.SceneManager.LoadScene("Top");
                    break;
                case ErrorActionState.AppVersionUp:
                    // Opens the download page and then restores the state OnLoad set up: loading
                    // screen hidden and locked, showing flag on and buttons enabled. It returns
                    // early, so the dialog stays open and can be tapped again.
                    UnityEngine.Application.OpenURL(Sy.SyServerConfig.DownLoadUrl);
                    loadindSSView.Hide();
                    loadindSSView.locked = true;
                    SySingleton<ErrorManager>.Instance.IsShowingErrorDialog = true;
                    btnManager.Enable();
                    return;
            }
            // Reached by the three other handled states and by any state the switch does not list.
            SyGlobal.BeginCoroutine(SySingleton<ErrorManager>.Instance.CloseErrorDialog());
        }


        /// <summary>
        /// 待ち状態中断
        /// </summary>
        private void CancelWait()
        {
            // Does nothing when there is no provider or no URL path, since there is then no entry
            // to look up.
            if (this.errorProviderInst == null || this.errorProviderInst.UrlPath == null)
            {
                return;
            }

            // The entry is read, changed and stored back under the same key, so the dictionary
            // holds the new isWaiting even if ApiState is a value type.
            ErrorManager.ApiState state;
            if (SySingleton<ErrorManager>.Instance.HttpExecuteState.TryGetValue(errorProviderInst.UrlPath, out state))
            {
                state.isWaiting = false;
                SySingleton<ErrorManager>.Instance.HttpExecuteState[errorProviderInst.UrlPath] = state;
            }
        } 

        /// <summary>
        /// Urlのリトライ
        /// </summary>
        private IEnumerator RetryUrl()
        {
            // Uses a new client; needAuth comes from the state recorded for this URL when there is
            // one, otherwise the client keeps its default.
            App.Service.HttpClient client = new App.Service.HttpClient();
            if (SySingleton<ErrorManager>.Instance.HttpExecuteState.ContainsKey(errorProviderInst.UrlPath))
            {
                client.NeedAuth = SySingleton<ErrorManager>.Instance.HttpExecuteState[errorProviderInst.UrlPath].needAuth;
            }

            // Re-sends exactly the path and post data that the provider recorded for the failed
            // request.
            yield return client.Execute(errorProviderInst.UrlPath, errorProviderInst.PostData);
        }

        /// <summary>
        /// ロードアニメーション完了時処理
        /// </summary>
        protected override void LoadAnimationCompleted()
        {
            // The base runs first, then the showing flag is set; OnButtonClick clears it again.
            base.LoadAnimationCompleted();
            SySingleton<ErrorManager>.Instance.IsShowingErrorDialog = true;
        }

        /// <summary>
        /// アンロードアニメーション完了時処理
        /// </summary>
        protected override IEnumerator OnUnloadAnimationCompleted()
        {
            // isBack decides whether the history steps back or only pops the dialog stack.
            if (isBack)
            {
                Global.History.BackDialog();
            }
            else
            {
                Global.History.PopDialogStack();
            }

            this.IsUnloadAnimationCompleted = true;
            yield break;
        }
    }

}
