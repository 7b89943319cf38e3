/*
 * Plays the thanks-letter opening effect as an effect dialog with no avatar, then closes itself
 * and runs the optional "Callback" action from the request. Setup, Init and Play override the
 * effect dialog's hooks: Setup names the sound, Init hides the effect, and Play shows it and waits
 * until the Animation stops before closing.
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
    using App.View.ThanksLetter;
    using App.Util;
    using App.Model.Common;
    using App.View.Common;

    public class ThanksLetterOpenEffectDialogController : EffectDialogController
    {
        [SerializeField] private Animation effect;

        protected System.Action callback;

        public override IEnumerator OnLoad(Controller.ControllerRequest request)
        {
            showAvatar = false;
            callback = request.Get<System.Action>("Callback");

            // The BGM volume fade starts before the base load runs.
            SyAudio.FadeInOutBgmVolume(0.2f, 3f, 0f, 60f);
            yield return StartCoroutine(base.OnLoad(request));
            Dispatcher.Notify();
        }

        protected override void Setup()
        {
            se = "SE_056";
            // The voice name is empty, so only the sound effect is set.
            vc = string.Empty;
        }

        protected override void Init()
        {
            effect.gameObject.SetActive(false);
        }

        protected override IEnumerator Play()
        {
            effect.gameObject.SetActive(true);
            effect.Play();
            // Polls once per physics step until the animation stops.
            while (effect.isPlaying)
            {
                yield return new WaitForFixedUpdate();
            }

            Global.SceneManager.CloseDialog(this);
        }

        /// <summary>
        /// Replaces the base unload hook, so only the callback runs after the dialog closes.
        /// </summary>
        protected override IEnumerator OnUnloadAnimationCompleted()
        {
            if (callback != null) callback();
            yield break;
        }
    }
}
