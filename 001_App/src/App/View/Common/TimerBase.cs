/*
 * Abstract base for a countdown shown on a label: a subclass draws the remaining time in
 * UpdateTimer and reacts in FinishTimer. One of the Initialize overloads has to set the Timer
 * before Play, which starts it and runs UpdateRoutine by name so that Stop and OnDisable can halt
 * the routine by the same name. UpdateRoutine redraws only when remainTime changes, and once the
 * timer finishes while still playing it calls FinishTimer and then the stored callback. An
 * inspector time with playAtStart starts it on its own.
 */
using System;
using System.Collections;
using App.Util;

namespace App.View.Common
{
    public abstract class TimerBase : UnityEngine.MonoBehaviour
    {
        [UnityEngine.SerializeField] protected UILabel label;
        [UnityEngine.SerializeField] private   int time;
        [UnityEngine.SerializeField] private   bool playAtStart;

        private Timer  timer;
        private Action callback;

        private bool isPlaying;

        public void Initialize( Timer timer )
        {
            this.timer = timer;
        }

        public void Initialize( int time )
        {
            this.timer = new Timer();
            this.timer.Initialize( time );
        }

        public void Initialize( int time, int remainTime )
        {
            this.timer = new Timer();
            this.timer.Initialize( time, remainTime );
        }

        public void Initialize( DateTime date, int time )
        {
            this.timer = new Timer();
            this.timer.Initialize( date, time );
        }

        abstract protected void UpdateTimer( Timer timer );

        abstract protected void FinishTimer();

        public Timer Timer()
        {
            return this.timer;
        }

        public bool IsFinished()
        {
            // No timer at all counts as finished.
            return this.timer == null || timer.isFinished;
        }

        public bool IsPlaying()
        {
            return this.isPlaying;
        }

        public void Play()
        {
            if( !this.isPlaying )
            {
                this.isPlaying = true;
                // The timer is not null-checked, so Play before any Initialize throws.
                this.timer.Start();
                StartCoroutine( "UpdateRoutine" );
            }
        }

        public void PlayCallback( Action onComplete )
        {
            this.callback = onComplete;
            Play();
        }

        /// <summary>
        /// Starts the timer without the coroutine, so UpdateTimer, FinishTimer and the callback are
        /// not driven from here.
        /// </summary>
        public void PlayCallbackSimple( Action onComplete )
        {
            this.callback = onComplete;

            if( !this.isPlaying )
            {
                this.isPlaying = true;
                this.timer.Start();
            }
        }

        public void Stop()
        {
            this.isPlaying = false;
            // With the callback cleared, a stopped timer never reports completion.
            this.callback = null;

            if( this.timer != null )
            {
                this.timer.Stop();
            }

            StopCoroutine( "UpdateRoutine" );
        }

        /// <summary>
        /// シンプルなコルーチンの停止もしない
        /// </summary>
        public void StopSimple()
        {
            this.isPlaying = false;
            this.callback = null;

            if( this.timer != null )
            {
                this.timer.Stop();
            }
        }

        private void Callback()
        {
            if( this.callback != null )
            {
                this.callback();
            }
        }

        private IEnumerator UpdateRoutine()
        {
            // Starting at -1 forces a first UpdateTimer call unless remainTime is itself -1.
            var remain = -1;
            while( !this.timer.isFinished )
            {
                if( remain != timer.remainTime )
                {
                    UpdateTimer( timer );
                }

                remain = timer.remainTime;
                yield return 0;
            }

            // StopSimple leaves this routine running but clears isPlaying, so the ending then
            // passes without FinishTimer or the callback.
            if( this.isPlaying )
            {
                FinishTimer();
                Callback();
            }

            this.isPlaying = false;
        }

        private void OnEnable()
        {
            if( IsPlaying() )
            {
                // The routine restarts from the top, so remain resets and the label is redrawn at
                // once.
                StartCoroutine( "UpdateRoutine" );
            }
        }

        private void OnDisable()
        {
            if( IsPlaying() )
            {
                StopCoroutine( "UpdateRoutine" );
            }
        }

        private void Start()
        {
            // An inspector time of zero or less never auto-starts.
            if( this.playAtStart && time > 0 )
            {
                Initialize( time );
                Play();
            }
        }
    }
}
