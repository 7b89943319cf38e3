/*
 * Repeats a PlayTweenAnimation move every vibrationInterval seconds in a single coroutine.
 * Starting always stops any running loop and resets the scale first, and nothing starts while the
 * object is inactive in the hierarchy.
 */
using System.Collections;
using App.Util;
using UnityEngine;

namespace App.View.Animation
{
	/// <summary>
	/// 押せるボタンを目立たせるため、間をおいて繰り返し弾ませる（振動）PlayTweenAnimation
	/// </summary>
	public class PlayTweenAnimationExtend : PlayTweenAnimation
	{
		[SerializeField]
		protected float vibrationInterval = 1.5f;

		private UIPartsAnimation.AnimationType vibrationType = UIPartsAnimation.AnimationType.ButtonClick;
		private Coroutine vibration;

		public void Vibrate(UIPartsAnimation.AnimationType type)
		{
			vibrationType = type;
			StartVibration();
		}

		public void StartVibration()
		{
			StopVibration();
			if (gameObject.activeInHierarchy) {
				vibration = StartCoroutine(Vibration());
			}
		}

		public void StopVibration()
		{
			if (vibration != null) {
				StopCoroutine(vibration);
				vibration = null;
			}
			Stop();
		}

		private IEnumerator Vibration()
		{
			while (true) {
				Play(vibrationType);
				// The wait starts when each play starts, so a 1.5 s interval with a 0.2 s press
				// leaves 1.3 s at rest.
				yield return new WaitForSeconds(vibrationInterval);
			}
		}
	}
}
