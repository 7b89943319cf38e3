/*
 * Runs a repeating countdown on a singleton component and reports each finished cycle through
 * onFinished with recoveryAmount. Subclasses set both values in Setup, which Awake calls;
 * FixedUpdate polls the timer and restarts it every cycle.
 */
using UnityEngine;
using System;

namespace App.Util
{
    public abstract class AppAutoRecovery<T> : SySingleton<T> where T : UnityEngine.MonoBehaviour
    {
        public Action<int> onFinished;
        protected int repeatDefaultSec;
        protected int recoveryAmount = 1;
        private App.Util.Timer timer = new Timer();
        protected bool isPlaying = false;

        public void Play()
        {
            Play(repeatDefaultSec);
        }

        public void Play(int sec)
        {
            // Ignored while already running; ForcePlay restarts with a new length.
            if (isPlaying)
            {
                return;
            }

            timer.Initialize(sec);
            timer.Start();
            isPlaying = true;
        }
        public void ForcePlay(int sec)
        {
            Stop();
            Play(sec);
        }

        public void Stop()
        {
            // Only the flag is cleared; the timer itself is not reset here.
            isPlaying = false;
        }

        void Awake()
        {
            Setup();
        }
        protected abstract void Setup();

        public int GetRemainTime()
        {
            return timer.remainTime;
        }

        void FixedUpdate()
        {
            if (!isPlaying) return;
            if (timer.isFinished)
            {
                // Clearing the flag lets Play restart using repeatDefaultSec, even after
                // ForcePlay(sec); e.g. ForcePlay(30) gives one 30 s cycle, then 180 s cycles for
                // stamina.
                isPlaying = false;
                Play();
                if (onFinished != null)
                {
                    onFinished(recoveryAmount);
                }
            }
        }

        void OnGUI()
        {
			if (Global.CanDisplayDebugObject)
			{
           		GUI.Box(new Rect(540, 0, 100, 30), timer.remainTime.ToString());
			}
        }

    }
}
