/*
 * Plays short scale tweens on a UI part: a balloon that pops up from zero, or by default a press
 * that swells to 110% and settles back. All motion is relative to the scale captured in Awake.
 * Stop kills running tweens and restores that scale, so every Play starts from rest.
 */
using Holoville.HOTween;
using App.Util;
using UnityEngine;

namespace App.View.Animation
{
	/// <summary>
	/// UIパーツの決まった動き（吹き出しの出現、ボタンを押したときの弾み）を再生する
	/// </summary>
	public class PlayTweenAnimation : MonoBehaviour
	{
		[SerializeField]
		protected float duration = 0.2f;

		protected Vector3 baseScale = Vector3.one;

		protected virtual void Awake()
		{
			baseScale = transform.localScale;
		}

		public void Play(UIPartsAnimation.AnimationType type)
		{
			// A disabled component ignores Play, but Stop can still be called on it.
			if (!enabled) {
				return;
			}
			Stop();
			switch (type) {
			case UIPartsAnimation.AnimationType.Ballon:
				// Pops out from nothing to full size.
				transform.localScale = Vector3.zero;
				HOTween.To(transform, duration, new TweenParms().Prop("localScale", baseScale));
				break;
			default:
				// A press: swells a little and comes back.
				Sequence sequence = new Sequence();
				// Each half of the press takes half of duration, so 0.2 gives 0.1 out and 0.1
				// back.
				sequence.Append(HOTween.To(transform, duration * 0.5f, new TweenParms().Prop("localScale", baseScale * 1.1f)));
				sequence.Append(HOTween.To(transform, duration * 0.5f, new TweenParms().Prop("localScale", baseScale)));
				sequence.Play();
				break;
			}
		}

		/// <summary>
		/// 動きを止めて元の大きさに戻す
		/// </summary>
		public void Stop()
		{
			HOTween.Kill(transform);
			transform.localScale = baseScale;
		}
	}
}
