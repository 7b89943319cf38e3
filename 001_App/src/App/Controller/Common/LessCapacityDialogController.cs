/*
 * Error dialog for insufficient capacity that lets the user only quit. OnLoad stores the
 * "lessValue" from the request and enables the buttons. LoadAnimationStart writes that value into
 * the message label before the base animation runs, and load completion marks an error dialog as
 * showing.
 */
using System.Collections;
using App.Util;
using Sy;
using UnityEngine;

namespace App.Controller.Common
{

    public class LessCapacityDialogController : ErrorDialogController
    {
        #region monobehaviour_field

        [SerializeField]
        UILabel message;

        #endregion

        private int lessValue;

        /// <summary>
        /// 開始
        /// </summary>
        public override IEnumerator Start()
        {
            // Overrides the parent's Start, so the loading-indicator setting there does not run.
            yield return 0;
        }

        /// <summary>
        /// ロード
        /// </summary>
        public override IEnumerator OnLoad(ControllerRequest request)
        {
            lessValue = request.Get<int>("lessValue");

            btnManager.Enable();
            yield return 0;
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
        /// ロードアニメーション開始時処理
        /// </summary>
        protected override void LoadAnimationStart()
        {
            // The label's current text is used as a format string, for example "Need {0}" with 120
            // gives "Need 120". The template is overwritten, so a second call finds no placeholder
            // left to fill.
            message.text = string.Format(message.text, lessValue);

            base.LoadAnimationStart();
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
