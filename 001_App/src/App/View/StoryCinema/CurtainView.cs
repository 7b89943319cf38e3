/*
 * Wraps the SsSprite on the same object. A caller can play the curtain forward or in reverse,
 * pause it, set its play count and finish callback, or reset it to the forward start.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using App.Util;

namespace App.View.StoryCinema
{
    public class CurtainView : CinemaViewBase
    {
        private SsSprite ssSprite_;

        /// <summary>
        /// Looks up the SsSprite on first use and reuses it after that. It looks again on each
        /// access while none has been found.
        /// </summary>
        protected SsSprite ssSprite {
            get{
                if(ssSprite_==null){
                    ssSprite_=this.GetComponent<SsSprite>();
                }
                return ssSprite_;
            }
        }

        public override void Awake()
        { 
            base.Awake();
        }

        public new void PlayAnimation()
        {
            ssSprite.PlayDirection = SsAnimePlayDirection.Forward;
            ssSprite.Play();
        }

        public void PauseAnimtion()
        {
            ssSprite.Pause();
        }

        public void SetPlayCount(int count)
        {
            ssSprite.PlayCount = count;
        }

        public void SetAnimationCallback(SsSprite.AnimationCallback callback)
        {
            ssSprite.AnimationFinished = callback;
        }

        /// <summary>
        /// Sets the direction to forward before resetting, so a reset after a reverse play goes
        /// back to the forward state.
        /// </summary>
        public void InitCurtainAnimation()
        {
            ssSprite.PlayDirection = SsAnimePlayDirection.Forward;
            ssSprite.ResetAnimationStatus();
        }

        public void PlayReverseAnimation()
        {
            ssSprite.PlayDirection = SsAnimePlayDirection.Reverse;
            ssSprite.Play();
        }
    }
}
