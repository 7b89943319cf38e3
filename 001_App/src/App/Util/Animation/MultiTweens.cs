/*
 * Runs a group of ParallelTweenAnimation sequences at once and calls one callback when all of them
 * have finished. Each added tween is linked back here, and at the end of its sequence it calls
 * hoistFinishFlag, which adds one entry to flags. playParallelAnimes starts the tweens along with
 * a watcher coroutine that polls until the flag count matches the tween count, then runs the
 * user's callback. Disabling or destroying the component clears the list, the flags and the
 * callback.
 */
using UnityEngine;
using System.Collections;
using App.Util.Animation;
using System.Collections.Generic;

namespace App.Util.Animation
{
    /// <summary>
    /// 複数のアニメーションの同期をとります。
    /// </summary>
    public class MultiTweens : MonoBehaviour
    {
        /// <summary>
        /// Created in Awake if no list was given, so single addTween calls need Awake to have run.
        /// </summary>
        protected List<ParallelTweenAnimation> tween_list = null;
        /// <summary>
        /// Null outside a run; hoistFinishFlag only counts while a run is active.
        /// </summary>
        protected List<bool> flags = null;
        protected Callback user_callback = null;


        #region // --------PUBLIC METHOD---------

        private void _watch_callback()
        {
            user_callback(); // THIS IS SIDE-EFFECT OF MULTITWEENS CLASS !!
            flags.Clear();
            flags = null;
        }
        public void hoistFinishFlag()
        {
            // Flags raised before playParallelAnimes, or after a reset, are dropped.
            if (flags != null)
            {
                flags.Add(true);
            }
        }

        public void addTween(ParallelTweenAnimation animation)
        {
            tween_list.Add(animation);
            animation.setMultiTweens(this);
        }

        public void addTween(List<ParallelTweenAnimation> tween_list)
        {
            // Takes the given list object itself, replacing any tweens added before.
            this.tween_list = tween_list;
            foreach (var x in this.tween_list)
            {
                x.setMultiTweens(this);
            }
        }
        #endregion


        #region // --------PRIVATE METHOD---------
        void Awake()
        {
            if (tween_list == null)
            {
                tween_list = new List<ParallelTweenAnimation>();
            }
        }

        public System.Collections.IEnumerator WatchIsSequenceTheEnd(int count)
        {
            while (true)
            {
                // Checked once a second, so the callback can come up to about a second after the
                // last tween ends; for example, three tweens need three flags.
                if (flags != null && flags.Count == count)
                    break;

                yield return new WaitForSeconds(1.0f);
            }
            if (user_callback != null)
                user_callback(); // THIS IS SIDE-EFFECT OF MULTITWEENS CLASS !!
        }

        /// <summary>
        /// Playes the parallel animes.
        /// </summary>
        /// <returns>
        ///     実行したアニメーションの数を返す。
        /// </returns>
        /// <param name="user_callback">After this method is called, All of the animations may be already finished.</param>
        public int playParallelAnimes(Callback user_callback)
        {
            if (tween_list == null || tween_list.Count <= 0)
                return 0;

            this.user_callback = user_callback;

            // A new list per run, so flags from an earlier run are not counted.
            flags = new List<bool>();

            // The watcher starts before the tweens, so it is already running when they begin to
            // finish.
            StartCoroutine(WatchIsSequenceTheEnd(tween_list.Count));

            foreach (ParallelTweenAnimation pta in tween_list)
            {
                StartCoroutine(pta.play(true));
            }
            return tween_list.Count;
        }

        /// <summary>
        /// すでに動作しているアニメーションを強制的に終了する
        /// </summary>
        /// <returns>
        /// 終了したアニメーションの数
        /// </returns>
        public int AbortParallelAnimes()
        {
            if (tween_list == null || tween_list.Count <= 0)
                return 0;

            foreach (ParallelTweenAnimation pta in tween_list)
            {
                // Stops each tween through AbortSequence; the returned count is the number of
                // tweens in the list.
                pta.AbortSequence();
            }
            return tween_list.Count;
        }

        private void _init()
        {
            if (tween_list != null)
            {
                tween_list.Clear();
                tween_list = null;
            }
            if (flags != null)
            {
                flags.Clear();
                flags = null;
            }

            user_callback = null;
        }

        void OnDestroy()
        {
            _init();
        }

        void OnDisable()
        {
            _init();
        }
        #endregion

    }
}
