/*
 * Error dialog for errors the user cannot recover from; it offers only opening the official page
 * or quitting the application. It replaces the parent's Start and OnLoad completely, so no error
 * text is bound and the loading screen is not touched. Its load only stores a resume flag in
 * player prefs and enables the buttons, and its load completion marks an error dialog as showing.
 */
using System.Collections;
using App.Util;
using Sy;

namespace App.Controller.Common
{

    public class FatalErrorDialogController : ErrorDialogController
    {

        /// <summary>
        /// 開始
        /// </summary>
        public override IEnumerator Start()
        {
            // Waits one frame instead of running the parent's loading-indicator setting.
            yield return 0;
        }

        /// <summary>
        /// ロード
        /// </summary>
        public override IEnumerator OnLoad(ControllerRequest request)
        {
            // 強制アップデート時に利用する
            SyPlayerPrefs.SetInt("IsResume", 1);

            // Buttons are enabled here; OnClickQuitButton disables them before quitting.
            btnManager.Enable();
            yield return 0;
        }

        /// <summary>
        /// 公式ページへ
        /// </summary>
        public void OnClickOfficialButton()
        {
            UnityEngine.Application.OpenURL(ServerConfig.officialPageUrl);
        }

        /// <summary>
        /// 閉じるボタンをクリック
        /// </summary>
        public void OnClickQuitButton()
        {
            btnManager.Disable();
            UnityEngine.Application.Quit();
        }

        /// <summary>
        /// ロードアニメーション完了時処理
        /// </summary>
        protected override void LoadAnimationCompleted()
        {
            base.LoadAnimationCompleted();
            SySingleton<ErrorManager>.Instance.IsShowingErrorDialog = true;
        }
    }

}
