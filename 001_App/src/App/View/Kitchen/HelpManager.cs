/*
 * Spawns the kitchen's help effects as NGUI children of this object: a steam effect, a help gauge,
 * and experience and peco reward drops. The help gauge coroutine lasts as long as the gauge clone
 * exists. PlayDropReward runs one DropReward coroutine per reward in parallel and finishes only
 * after both have reported back through their callbacks, so a caller can yield on it to wait for
 * both animations.
 */
using App.Controller.Kitchen;
using App.Util;
using System.Collections;
using UnityEngine;
using App.View.Common;

namespace App.View.Kitchen
{
    public class HelpManager : MonoBehaviour
    {
        [SerializeField]
        private GameObject steam;

        [SerializeField]
        private HelpGauge helpGauge;

        [SerializeField]
        private GainChefExp gainExp;

        [SerializeField]
        private GainPeco gainPeco;

        public void PlaySteam()
        {
            GameObject steam_ = NGUITools.AddChild(gameObject, steam);
        }

        /// <summary>
        /// Clones the gauge 60 units above this object and waits frame by frame until the clone is
        /// destroyed, because Unity's overloaded null check turns true once that happens.
        /// </summary>
        public IEnumerator PlayHelpGauge()
        {
            GameObject go = NGUITools.AddChild(this.gameObject, helpGauge.gameObject);
            go.transform.localPosition = new Vector3(0f, 60f, 0f);
            go.SetActive(true);

            while (go != null)
            {
                yield return 0;
            }
        }

        public IEnumerator PlayDropReward(int exp, int peco)
        {
            // With nothing to drop it still waits 0.8 s, the same delay DropReward waits before
            // playing a drop.
            if (exp <= 0 && peco <= 0)
            {
                yield return new WaitForSeconds(0.8f);
                yield break;
            }

            bool expCompleted = false;
            StartCoroutine(DropReward<GainChefExp>(gainExp, exp, () => { expCompleted = true; }));

            bool pecoCompleted = false;
            StartCoroutine(DropReward<GainPeco>(gainPeco, peco, () => { pecoCompleted = true; }));

            // Each flag is set by its own callback. A zero value sets the flag at once inside
            // DropReward, so for exp 0 and peco 5 only the peco animation is waited for.
            while (expCompleted == false || pecoCompleted == false)
            {
                yield return new WaitForFixedUpdate();
            }
        }

        /// <summary>
        /// For a positive value it spawns a drop of that value under this object through
        /// manager.DropRand, waits 0.8 s, then plays the drop with onFinished. A value of zero or
        /// less skips the drop and calls onFinished immediately.
        /// </summary>
        private IEnumerator DropReward<T>(HeaderCurveAnimationManager manager, int value, HeaderCurveAnimationManager.OnFinished onFinished) where T : HeaderCurveAnimationManager
        {
            if (value > 0)
            {
                var comp = manager.DropRand<T>(gameObject, value);
                yield return new WaitForSeconds(0.8f);
                comp.Play(onFinished);
            }
            else
            {
                onFinished();
            }
        }
    }
}
