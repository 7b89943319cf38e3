/*
 * Plays a fade-out on the screen mask and, as a coroutine, returns only once the fade's callback
 * has cleared the flag, checking the flag each fixed update.
 */
using System.Collections;
using UnityEngine;

namespace App.View.Top
{
	public class ScreenMaskView : ViewBase
	{
		[SerializeField]
		protected FadeAnimation fadeAnimation;

		public IEnumerator Fade()
		{
			bool isAnimate = true;
			fadeAnimation.PlayCallback(delegate()
			{
				isAnimate = false;
			}, FadeAnimation.FadeType.OUT, 0.55f, 0.1f);

			// 終了まで待機
			while(isAnimate) {
				yield return new WaitForFixedUpdate();
			}
		}
	}

}
