/*
 * Keeps at most one CommonTimer per timer type, each on its own child GameObject named after the
 * enum member. Set builds a timer and sets it up with the seconds and callback. With looping, it
 * can re-arm itself through loopAction. Set also replaces any earlier timer of that type. Delete
 * and Clean remove entries and destroy their objects.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using App.Util;

namespace App.View.Common
{
    public class CommonTimerList : MonoBehaviour
    {

        public Dictionary<App.Util.CommonEnum.TimerType, CommonTimer> timers;
        /// <summary>
        /// The dictionary is created in the constructor so it exists before the first Set or Delete
        /// call.
        /// </summary>
        public CommonTimerList()
        {
            timers = new Dictionary<App.Util.CommonEnum.TimerType, CommonTimer>();
        }

        public void Set(App.Util.CommonEnum.TimerType type, int second, System.Action action, bool isLoop = false)
        {
            var timerObj = new GameObject(Enum.GetName(typeof(App.Util.CommonEnum.TimerType),type));
            timerObj.transform.parent = transform;
            timerObj.AddComponent<CommonTimer>();
            var timer = timerObj.GetComponent<CommonTimer>();
            timer.Stop();
            timer.Initialize(second);
            timer.PlayCallback(action);
            if (isLoop)
            {
                // Each loop cycle deletes the current timer object and calls Set again with the
                // same arguments, so every cycle runs on a fresh object that loops in turn.
                timer.loopAction = () =>
                {
                    Delete(type);
                    Set(type, second, action, true);
                };
            }
            // Any earlier timer of the same type is deleted, and its object destroyed, before the
            // new one takes its entry.
            Delete(type);
            timers[type] = timer;
        }

        public void Clean()
        {
            // The keys are copied into a list first because Delete removes entries, and removing
            // from a dictionary while enumerating its own key collection would throw.
            foreach (App.Util.CommonEnum.TimerType t in new List<App.Util.CommonEnum.TimerType>(timers.Keys))
            {
                Delete(t);
            }
        }

        public void Delete(App.Util.CommonEnum.TimerType type)
        {
            if(timers.ContainsKey(type))
            {
                var timerObj = timers[type].gameObject;
                timers.Remove(type);
                Destroy(timerObj);
            }
        }
    }
}
