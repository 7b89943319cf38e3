/*
 * Shows a speech-bubble message for a fixed time. Awake caches the child UILabel and an optional
 * PlayTweenAnimation on the same object. Show, run as a coroutine, activates the object, writes
 * the text, waits 1.5 seconds and hides it again. PlayAnimation plays the balloon tween only when
 * that component was found.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App;

/// <summary>
/// 吹き出し表示用コンポーネント
/// </summary>
namespace App.View.Common {
    public class BallonMessageView : MonoBehaviour {

        protected UILabel label;												//!< ゲームオブジェクトから取得したLabel
        protected App.View.Animation.PlayTweenAnimation tweenAnimation; //!< ゲームオブジェクトから取得したTweenAnimation

        /// <summary>
        /// Writes straight to the cached label, so it only works after Awake has run.
        /// </summary>
        public string Message { set { label.text = value; } }

        public void Awake() {
            label = gameObject.GetComponentInChildren<UILabel>();
            tweenAnimation = GetComponent<App.View.Animation.PlayTweenAnimation>();
        }

				/// <summary>
				/// 吹き出しを表示してくるコルーチン
				/// </summary>
				/// <returns>The show.</returns>
				/// <param name="message">Message.</param>
        public IEnumerator Show(string message) {
            // メッセージを表示
            this.gameObject.SetActive(true);
            label.text = message;
            // 一定時間待機
            yield return new WaitForSeconds(1.5f);
            // 非表示
            gameObject.SetActive(false);
        }

        public void PlayAnimation()
        {
            if (tweenAnimation == null) return;
            tweenAnimation.Play(Util.UIPartsAnimation.AnimationType.Ballon);
        }
    }
}
