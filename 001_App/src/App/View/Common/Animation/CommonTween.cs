/*
 * Moves a transform's localPosition with HOTween between a base position and that position plus
 * offset, over duration seconds.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

namespace App.View.Common.Animation
{
	/// <summary>
	/// UIを動かして出し入れする。順方向で元の位置からoffsetだけ動き、逆方向で元の位置に戻る
	/// </summary>
	public class CommonTween : MonoBehaviour
	{
		[SerializeField]
		protected Vector3 offset = Vector3.zero;

		[SerializeField]
		protected float duration = 0.3f;

		/// <summary>
		/// The base position is recorded only once, on Awake or on the first Play or ResetPosition,
		/// so later moves never shift it.
		/// </summary>
		private bool hasBasePosition = false;
		private Vector3 basePosition;

		private void Awake()
		{
			SaveBasePosition();
		}

		public void Play(TweenDelegate.TweenCallback onFinish)
		{
			Play(true, onFinish);
		}

		public void Play(bool isForward, TweenDelegate.TweenCallback onFinish)
		{
			SaveBasePosition();
			HOTween.Kill(transform);
			// The target comes from the base, not the current position, so repeated forward plays
			// do not add up: base (0,0,0) with offset (0,-100,0) always goes to (0,-100,0), and
			// reverse goes to (0,0,0).
			Vector3 to = isForward ? basePosition + offset : basePosition;
			HOTween.To(transform, duration, new TweenParms()
				.Prop("localPosition", to)
				.OnComplete(() => {
					if (onFinish != null) {
						onFinish();
					}
				}));
		}

		/// <summary>
		/// 動きを止めて元の位置に戻す
		/// </summary>
		public void ResetPosition()
		{
			SaveBasePosition();
			HOTween.Kill(transform);
			transform.localPosition = basePosition;
		}

		private void SaveBasePosition()
		{
			if (!hasBasePosition) {
				basePosition = transform.localPosition;
				hasBasePosition = true;
			}
		}
	}
}
