/*
 * Base for floor animations built on a HOTween Sequence: subclasses fill the sequence in
 * setUpTweensIntoSequence and supply before and after hooks, and play runs hook, sequence and hook
 * as a coroutine.
 */
using System.Collections;

using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

namespace App.View.Floor.Animation
{
    public abstract class FloorAnimation : MonoBehaviour
    {
        /// <summary>
        /// Created in the constructor; subclasses append their tweens to it.
        /// </summary>
        protected Sequence sequence;
        protected OnFinishEvent _onFinishEvent;
        /// <summary>
        /// play does not call this, so it must be called before play.
        /// </summary>
        public abstract void setUpTweensIntoSequence();
        protected abstract void doBeforePlayAnimation();
        protected abstract void doAfterPlayAnimation();
        public FloorAnimation(OnFinishEvent _onFinishEvent)
        {
            this._onFinishEvent = _onFinishEvent;
            sequence = new Sequence();
        }

        public bool isFinished()
        {
            return sequence.isComplete;
        }
        public bool isPaused()
        {
            return sequence.isPaused;
        }
        public IEnumerator play(bool waitFlg = true)
        {
            // A sequence that is already tweening is not restarted, and no hooks run.
            if (sequence != null && !HOTween.IsTweening(sequence))
            {
                doBeforePlayAnimation();
                playAnimation();
                if (waitFlg == true)
                {
                    // Completion is polled once a second, so the after hook can run up to a second
                    // late; with waitFlg false it runs right after the start.
                    while (!isFinished())
                    {
                        yield return new WaitForSeconds(1.0f);
                    }
                }
                doAfterPlayAnimation();
            }
        }
        public void playAnimation()
        {
            sequence.Play();
        }
    }
}
