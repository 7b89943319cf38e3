/*
 * A TweenAnimation that reports to a MultiTweens group. Before play it appends a callback to the
 * end of its sequence that raises the group's finish flag and then runs its own optional finish
 * callback. setUpSequence must supply the sequence, and setMultiTweens the group, before play.
 */
using UnityEngine;
using Holoville.HOTween;
using App.Util.Animation;
using Holoville.HOTween.Core;

namespace App.Util.Animation
{
    /// <summary>
    /// 複数のアニメを同期させたい場合に使用してください。
    /// </summary>
    public class ParallelTweenAnimation : TweenAnimation
    {
        protected MultiTweens multi_tweens;
        protected Callback _onFinishEvent = null;


        public void setMultiTweens(MultiTweens multi_tweens)
        {
            this.multi_tweens = multi_tweens;
        }

        protected override bool doBeforePlayAnimation()
        {
            // Without a sequence this returns false and no callback is appended.
            if (sequence == null)
                return false;

            sequence.AppendCallback(delegate()
            {
                // The group flag is raised before the tween's own callback runs.
                multi_tweens.hoistFinishFlag(); // INVOKE CALLBACK IF ALL OF THE PARALLEL ANIMATIONS ARE FINISHED
                if (_onFinishEvent != null)
                    _onFinishEvent();
            });

            return true;
        }

        /// <summary>
        /// シーケンスと終了時のコールバックを設定します
        /// </summary>
        public void setUpSequence(Sequence sequence, Callback callback = null)
        {
            this.sequence = sequence;
            _onFinishEvent = callback;
        }

        /// <summary>
        /// 並列実行中のアニメーションを止めます
        /// </summary>
        public void AbortSequence()
        {
            KillAnimation();
        }
    }
}
