/*
 * Countdown label for feature icons: each Term method sets the localized text for the teaser,
 * session or finish term, and every tick redraws the remaining time.
 */
using App.View.Common;
using App.Util;
using UnityEngine;

namespace App.View.Feature
{
	public class FeatureRemainTimer : RemainTimerBase
	{
        [SerializeField]
        private UIPanel panel;
        [SerializeField]
        private TweenAlpha tweenAlpha;

        // 処理 ------------------------------
        public void TermTeaser()
        {
            // The teaser sets its prefix directly, while session and finish go through the base
            // overloads.
            SetLabelPrefixFormat(Localization.instance.Get("FeatureIcon_Label_Remain_Teaser"));
        }

        public void TermSession()
        {
            TermSession(Localization.instance.Get("FeatureIcon_Label_Remain_Session"));
        }

        public void TermFinish()
        {
            TermFinish(Localization.instance.Get("FeatureIcon_Label_Remain_Finish"));
        }

        public void InitTween()
        {
            // Restarts the alpha tween and forces the panel fully opaque.
            tweenAlpha.Reset();
            tweenAlpha.Play();
            panel.alpha = 1.0f;
        }

        protected override void UpdateTimer(Timer timer)
        {
            DrawRemainLabel(timer.remainTime);
        }

        /// <summary>
        /// Term changes are driven by the callback the icon registers, so nothing happens here.
        /// </summary>
        protected override void FinishTimer()
        {
        }
	}
}
