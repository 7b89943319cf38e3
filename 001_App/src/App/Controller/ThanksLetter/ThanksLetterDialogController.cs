/*
 * Shows the player's received thanks letters. OnLoad fetches the check result from the service,
 * fills the view, and leaves the slider and title-update effects until the open animation
 * finishes. If the title changed, an effect dialog is shown modally, followed by a reward dialog
 * when there are rewards; after that the slider updates again and the buttons are enabled. On
 * close, the caller's OnClose action receives the fetched result, either after a normal close or
 * when the history dialog is opened from the detail button.
 */
namespace App.Controller.ThanksLetter
{
    using System.Collections;
    using App.Service;
    using App.View.ThanksLetter;
    using Global = App.Global;
    using UnityEngine;
    using App.Util;
    using System;
    using App.Controller.Common;
    using Model = App.Model.ThanksLetter;
    using Controller = App.Controller;

    public class ThanksLetterDialogController : Controller.DialogController
    {
        [SerializeField] protected EffectDialogController titleUpdateEffectDialogPrefab = null;
        [SerializeField] protected ThanksLetterRewardDialogController rewardDialogPrefab = null;
        [SerializeField] protected ThanksLetterHistoryDialogController historyDialogPrefab = null;
        [SerializeField] protected ThanksLetterDialogView view = null;

        protected Model.Accept accept = null;
        protected ThanksLetterService service = new ThanksLetterService();
        protected Action<Model.Accept> onClose = null;

        public override IEnumerator OnLoad(Controller.ControllerRequest request)
        {
            // Buttons stay disabled until OnLoadAnimationCompletedUpdateView ends, so no input can
            // start while the slider and effects play.
            view.SetActiveButtons(false);

            onClose = request.Get<Action<Model.Accept>>("OnClose");

            yield return StartCoroutine(service.RequestCheck());
            // On a scene-change error or an empty result, the dialog stays with its buttons
            // disabled and accept left null.
            if (Global.SceneManager.IsErrorChangeScene || service.CheckResult == null) yield break;
            accept = service.CheckResult;

            // Set only after the data is ready, so the post-open step always sees a non-null
            // accept.
            loadAnimationCompleted = OnLoadAnimationCompletedUpdateView;
            view.UpdateWidget(accept);
        }

        private IEnumerator OnLoadAnimationCompletedUpdateView()
        {
            if (accept.HasUnread())
            {
                yield return StartCoroutine(view.UpdateSlider());

                if (accept.isTitleUpdate())
                {
                    // Half-second pause after the slider moves, before the effect dialog appears.
                    yield return new WaitForSeconds(0.5f);

                    yield return StartCoroutine(ShowTitleUpdateEffect());
                }
            }

            view.SetActiveButtons(true);
        }

        private IEnumerator ShowTitleUpdateEffect()
        {
            // The effect dialog reads "IsGradeup" to choose between its two animations.
            Controller.ControllerRequest req = Controller.ControllerRequest.Create(new object[] { "IsGradeup", accept.isTitleGradeUp() });
            yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(titleUpdateEffectDialogPrefab.gameObject, req));

            if (accept.title_updated.HasReward())
            {
                Controller.ControllerRequest reqRewards = Controller.ControllerRequest.Create(new object[] { "Rewards", accept.title_updated.rewards });
                yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(rewardDialogPrefab.gameObject, reqRewards));
            }

            yield return StartCoroutine(view.UpdateSlider());
        }

        /// <summary>
        /// The history dialog opens from the unload-complete hook, after this dialog's close
        /// animation has ended.
        /// </summary>
        public void OnClickDetailButton()
        {
            unloadAnimationCompleted = ShowHistoryDialog;
            Global.SceneManager.CloseDialog(this);
        }

        protected IEnumerator ShowHistoryDialog()
        {
            Global.SceneManager.InstantiateDialog(this.historyDialogPrefab.gameObject);
            if (onClose != null) onClose(accept);
            yield break;
        }

        /// <summary>
        /// The base coroutine is started but not awaited, so onClose runs right away.
        /// </summary>
        protected override IEnumerator OnUnloadAnimationCompleted()
        {
            StartCoroutine(base.OnUnloadAnimationCompleted());
            if (onClose != null) onClose(accept);
            yield break;
        }
    }
}
