/*
 * Plays configurable sound effects and forwards an animation-end signal to a
 * LuckyBoxAnimeController, all through public parameterless callback methods.
 */
using UnityEngine;
using App.Util.Animation;
using App.Controller.My;
using Sy.Util;

namespace App.Util.AnimationManager.My {
    public class LuckyBoxAnimationManager : AnimationManagerBase {
        [SerializeField]
        protected LuckyBoxAnimeController controller;

        /// <summary>
        /// Boxの開く音
        /// </summary>
        [SerializeField]
        protected string openSE = "SE_051";

        /// <summary>
        /// エフェクトオンの音楽
        /// </summary>
        [SerializeField]
        protected string effectSE = "SE_038";

        /// <summary>
        /// Boxが開く時に音を鳴らす
        /// </summary>
        public void OnOpenBox()
        {
            // A null or empty sound name, set through the serialized field, silences this sound
            // without code changes.
            if (!string.IsNullOrEmpty(openSE))
            {
                SyAudio.PlaySE(openSE);
            }

        }

        /// <summary>
        /// エフェクト時に音を鳴らす
        /// </summary>
        public void OnEffect()
        {
            if (!string.IsNullOrEmpty(effectSE))
            {
                SyAudio.PlaySE(effectSE);
            }

        }

        /// <summary>
        /// Animation終了に呼ぶEvent
        /// </summary>
        public void OnAnimationEnd()
        {
            // The controller is optional; without one the end signal is dropped.
            if (controller != null)
            {
                controller.OnAnimationEnd();
            }
        }
    }
}
