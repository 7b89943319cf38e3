/*
 * Plays the thanks-letter send effect as an effect dialog with no avatar. It closes itself when
 * the Animation stops and then calls the optional "Callback" action from the request.
 */
namespace App.Controller.ThanksLetter
{
    using System.Collections;
    using App.Util;
    using UnityEngine;
    using Global = App.Global;
    using Controller = App.Controller;
    using Model = App.Model.ThanksLetter;
    using Service = App.Service;
    using Sy.Util;

    public class ThanksLetterSendEffectDialogController : EffectDialogController
    {
        [SerializeField] private Animation effect;

        protected System.Action callback;

        public override IEnumerator OnLoad(Controller.ControllerRequest request)
        {
            showAvatar = false;
            callback = request.Get<System.Action>("Callback");

            SyAudio.FadeInOutBgmVolume(0.2f, 3f, 0f, 60f);
            yield return StartCoroutine(base.OnLoad(request));
            Dispatcher.Notify();
        }

        protected override void Setup()
        {
            // Sound effect for sending; the voice is left empty.
            se = "SE_055";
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
            // Checked once per fixed update until the animation stops.
            while (effect.isPlaying)
            {
                yield return new WaitForFixedUpdate();
            }

            Global.SceneManager.CloseDialog(this);
        }

        /// <summary>
        /// The base unload hook is not called; only the callback runs.
        /// </summary>
        protected override IEnumerator OnUnloadAnimationCompleted()
        {
            if (callback != null) callback();
            yield break;
        }
    }
}
