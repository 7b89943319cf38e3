/*
 * Shows a message dialog for a response. UpdateView picks either a sprite icon or a web image
 * icon, may start a help history check, and shortens the last line of the message. PlayAnimation
 * fades the panel in, holds it, fades it out, and then deactivates the object. Deactivation runs
 * OnDisable, which kills an unfinished sequence and invokes the stored callback once. TryHide
 * deactivates the dialog only when the response has no link or its link is the current scene, and
 * otherwise leaves it shown and returns false.
 */
using System;
using UnityEngine;
using App.Model.Common.Rms;
using App.View.Common;
using App.Controller.Kitchen;

using Holoville.HOTween;

namespace App.View.Common.Rms
{
    public class RMSDialogView : ViewBase
    {
        [SerializeField] UILabel message;

        [SerializeField]
        WebImageView icon_img;

        [SerializeField]
        UISprite icon_sprite;

        public UIPanel panel;

        [HideInInspector]
        public RMSResponse response;

        Sequence sequence;
        OnCompleteRmsMsgDialogAnimation onComplete;
        [SerializeField]
        float duration = 2f;

        [SerializeField]
        float interval = 3f;

        public override void UpdateView ()
        {
            // With no response set, the view keeps whatever icon and text it showed before.
            if (response == null) {
                return;
            }

            if (response.IsUseSprite) {
                icon_sprite.spriteName = response.IconPath;
                icon_sprite.gameObject.SetActive(true);
                icon_img.gameObject.SetActive(false);
            } else {
                icon_img.ImageUrl = response.IconPath;
                icon_sprite.gameObject.SetActive(false);
                icon_img.gameObject.SetActive(true);
                icon_img.Repaint();
            }

            if (response.IsHelp) {
                KitchenController.RequestHelpHistoryCheck();
            }

            // Only the last line is passed to TruncateStringByLabel, with limit 20 and suffix
            // "...". A message without '\n' splits into one element, so the whole message is
            // truncated.
            string[] msg = response.message.Split ('\n');
            int msgLength = msg.Length - 1;
            msg [msgLength] = global::Util.StringHelper.TruncateStringByLabel (msg [msgLength], 20, "...");
            message.text = string.Join ("\n", msg);
        }

        public void PlayAnimation (OnCompleteRmsMsgDialogAnimation callback)
        {
            Sy.Util.SyAudio.PlaySE ("SE_024");
            // Ending by deactivating the object is what triggers OnDisable, and so the callback.
            // The callback is not invoked directly from here.
            sequence = new Sequence (new SequenceParms ()
            .OnComplete (delegate {
                gameObject.SetActive (false);
            }));

            onComplete = callback;
            // With the default fields the timeline is 2 s fade in, 3 s hold and 2 s fade out, 7 s
            // in all.
            sequence.Append (HOTween.To (
                                 panel, duration, new TweenParms ()
                                 .Prop ("alpha", 255f)
                                 .Ease (EaseType.Linear)
                             )
            );
            sequence.AppendInterval (interval);
            sequence.Append (HOTween.To (
                                 panel, duration, new TweenParms ()
                                 .Prop ("alpha", 0f)
                                 .Ease (EaseType.Linear)
                             )
            );
            sequence.Play ();
        }

        public bool TryHide ()
        {
            if (response == null || string.IsNullOrEmpty (response.link)) {
                gameObject.SetActive (false);
                return true;
            }

            if (response.link == Global.SceneManager.CurrentSceneName) {
                gameObject.SetActive (false);
                return true;
            }

            return false;
        }

        void OnDisable ()
        {
            if (sequence != null) {
                // Kills only a running sequence. A completed one is simply dropped.
                if (!sequence.isComplete) {
                    sequence.Kill ();
                }

                sequence = null;
            }
            // Cleared after the call, so each PlayAnimation callback fires at most once, even if
            // the dialog is disabled again later.
            if (onComplete != null) {
                onComplete ();
                onComplete = null;
            }
        }
    }
}
