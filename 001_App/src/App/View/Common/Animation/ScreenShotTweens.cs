/*
 * Starts every non-null ScreenShotTween in the list in the same direction and calls onFinish once
 * all of their completion callbacks have come in.
 */
using System.Collections.Generic;
using Holoville.HOTween.Core;
using UnityEngine;

namespace App.View.Common.Animation
{
	/// <summary>
	/// 複数のScreenShotTweenをまとめて動かし、全部終わったらonFinishを呼ぶ
	/// </summary>
	public class ScreenShotTweens : MonoBehaviour
	{
		[SerializeField]
		protected List<ScreenShotTween> tweens = new List<ScreenShotTween>();

		public void Play(bool isForward, TweenDelegate.TweenCallback onFinish)
		{
			// Counting before any tween starts fixes the total up front, so a tween that completes
			// at once cannot bring the count to zero early; with no tweens, onFinish runs right
			// away.
			int remaining = 0;
			foreach (ScreenShotTween tween in tweens) {
				if (tween != null) {
					remaining++;
				}
			}
			if (remaining == 0) {
				if (onFinish != null) {
					onFinish();
				}
				return;
			}
			foreach (ScreenShotTween tween in tweens) {
				if (tween == null) {
					continue;
				}
				tween.Play(isForward, () => {
					remaining--;
					if (remaining == 0 && onFinish != null) {
						onFinish();
					}
				});
			}
		}

		public void ResetPosition()
		{
			foreach (ScreenShotTween tween in tweens) {
				if (tween != null) {
					tween.ResetPosition();
				}
			}
		}
	}
}
