/*
 * Plays a title level-up or grade-up effect, chosen by the request's "IsGradeup" flag, then closes
 * and calls the optional "Callback" action. OnLoad picks the content object and the Animation
 * before the base load. Init and Play then act only on the chosen pair, and the other pair is left
 * as it stands.
 */
namespace App.Controller.ThanksLetter
{
    using System.Collections;
    using App.Service;
    using UnityEngine;
    using Global = App.Global;
    using Controller = App.Controller;
    using Model = App.Model.ThanksLetter;
    using Service = App.Service;
    using Sy.Util;
    using App.Util;

    public class ThanksLetterTitleUpdateEffectDialogController : EffectDialogController
    {
        [SerializeField] private GameObject levelupContent;
        [SerializeField] private GameObject gradeupContent;
        [SerializeField] private Animation levelupEffect;
        [SerializeField] private Animation gradeupEffect;

        private GameObject targetContent;
        private Animation targetAnimation;

        protected System.Action callback = null;

        public override IEnumerator OnLoad(Controller.ControllerRequest request)
        {
            showAvatar = false;
            callback = request.Get<System.Action>("Callback");

            // False selects the level-up pair and true selects the grade-up pair.
            bool isGradeup = request.Get<bool>("IsGradeup");

            // Both targets are set before the base load runs, because Init and Play read these
            // fields.
            targetContent = (isGradeup == false) ? levelupContent : gradeupContent;
            targetAnimation = (isGradeup == false) ? levelupEffect : gradeupEffect;

            SyAudio.FadeInOutBgmVolume(0.2f, 3f, 0f, 60f);
            yield return StartCoroutine(base.OnLoad(request));
            Dispatcher.Notify();
        }

        protected override void Setup()
        {
            se = "SE_006";
            // Unlike the send and open effects, this effect also sets a voice.
            vc = "VC_002";
        }

        /// <summary>
        /// Hides only the chosen content and its animation object.
        /// </summary>
        protected override void Init()
        {
            targetContent.SetActive(false);
            targetAnimation.gameObject.SetActive(false);
        }

        protected override IEnumerator Play()
        {
            targetContent.SetActive(true);
            targetAnimation.gameObject.SetActive(true);

            targetAnimation.Play();
            // Waits one physics step at a time until the chosen animation stops, then closes.
            while (targetAnimation.isPlaying)
            {
                yield return new WaitForFixedUpdate();
            }

            Global.SceneManager.CloseDialog(this);
        }

        protected override IEnumerator OnUnloadAnimationCompleted()
        {
            if (callback != null) callback();
            yield break;
        }
    }
}
