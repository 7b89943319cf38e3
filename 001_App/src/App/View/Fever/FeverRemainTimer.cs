/*
 * Countdown for the gacha fever period. SetGachaFeverTime starts a timer from the service's
 * remaining time and shows the object. Each tick redraws the label and, on the "My" scene, shifts
 * the anchor for a banner. When the countdown ends, the fever is ended on the service and
 * controller, the timer stops, finishCallback runs and the object hides. UpdateRestFeverTime
 * resyncs a running timer.
 */
using System;
using App.View.Common;
using App.Util;
using UnityEngine;
using App.Controller.Fever;

namespace App.View.Fever
{
	public class FeverRemainTimer : RemainTimerBase
	{
        [SerializeField]
        private UIPanel panel;

        [SerializeField]
        private FeverController feverController;

        [SerializeField]
        private TweenAlpha tweenAlpha;

        [SerializeField]
        private UISprite backGround;

        [SerializeField]
        private UIAnchor anchor;

        [SerializeField]
        private GameObject oneRight;

        /// <summary>
        /// Anchor offset saved in Awake; banner shifts are applied on top of it.
        /// </summary>
        private Vector3 originRelativeOffset;

        /// <summary>
        /// Run after the fever has been ended and the timer stopped.
        /// </summary>
        public System.Action finishCallback;

        private void Awake()
        {
            if(anchor != null)
            {
                originRelativeOffset = anchor.relativeOffset;
            }
        }

        // 処理 ------------------------------
        public void InitTween()
        {
            if(tweenAlpha != null)
            {
                tweenAlpha.Reset();
                tweenAlpha.Play();
            }
            if(panel != null)
            {
                panel.alpha = 1.0f;
            }
        }

        protected override void UpdateTimer(Timer timer)
        {
            // Recomputed each tick from the saved offset, so the 0.14 shift never accumulates and
            // is undone once the banner hides.
            if(Global.SceneManager.nowSceneName == "My" && anchor != null)
            {
                if (Global.isBannerShow)
                {
                    anchor.relativeOffset.y = originRelativeOffset.y + 0.14f;
                }
                else
                {
                    anchor.relativeOffset.y = originRelativeOffset.y;
                }
            }

            // label comes from the base class and may be unset.
            if(label != null)
            {
                DrawRemainLabel(timer.remainTime);
            }
        }

        protected override void FinishTimer()
        {
        }

        protected void DrawRemainLabel(int time)
        {
            // Example: 125 seconds give minute 2 and second 5, drawn after the fever description
            // as "2分5秒".
            int minute = time / 60;
            int second = time - (minute * 60);
            label.text = string.Format(Global.GachaFeverService.FeverInfo.description + "   {0}分{1}秒", minute, second);

        }

        public void UpdateRestFeverTime()
        {
            // Only a running timer is resynced.
            if (IsPlaying() == true)
            {
                Timer().SetTime(Global.GachaFeverService.FeverInfo.getRestFeverTime());
            }
        }

        public void SetGachaFeverTime()
        {
            // An already running timer is left alone; the object is still activated below.
            if(IsPlaying() == false)
            {
                Timer timer = new Timer();
                timer.Initialize(Global.GachaFeverService.FeverInfo.getRestFeverTime());
                Initialize(timer);

                this.PlayCallbackSimple(() => {
                    // The service and controller are updated only when both are present; the timer
                    // stops and the callback runs either way.
                    if (feverController != null && Global.GachaFeverService.FeverInfo != null) 
                    {
                        Global.GachaFeverService.FeverInfo.endLimitDate();
                        feverController.ChangeIsGachaFever();
                    }
                    this.StopSimple();
                    if(finishCallback != null)
                    {
                        finishCallback();
                    }
                    this.gameObject.SetActive(false);
                });
            }
            this.gameObject.SetActive(true);
            // The one-time notice shows once, guarded by the service's flag.
            if (oneRight != null && Global.GachaFeverService.FeverInfo.FeverRemineOneRightFinished == false)
            {
                oneRight.SetActive(true);
                Global.GachaFeverService.FeverInfo.FeverRemineOneRightFinished = true;
            }
        }
    }
}
