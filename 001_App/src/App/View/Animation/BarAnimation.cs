/*
 * Places a glow at the gauge's leading edge and replays its tweens, and uses a separate effect for
 * a full gauge. Initialize only positions the glow. Play(progress) moves it and then plays it,
 * while Play() replays it where it is.
 */
using UnityEngine;

namespace App.View.Animation
{
	/// <summary>
	/// ゲージが増えたときの演出。光をゲージの先端に置いてそのTweenを再生し、満タンのときは満タン用の演出を再生する
	/// </summary>
	public class BarAnimation : MonoBehaviour
	{
		/// <summary>
		/// ゲージの先端で光るもの（子のUITweenerを再生する）
		/// </summary>
		[SerializeField]
		protected GameObject effect;

		[SerializeField]
		protected GameObject fullEffect;

		/// <summary>
		/// ゲージの長さ（progress 1 のときのeffectのx）
		/// </summary>
		[SerializeField]
		protected float barWidth = 0f;

		public void Initialize(float progress)
		{
			MoveEffect(progress);
		}

		public void Play()
		{
			PlayTweens(effect);
		}

		public void Play(float progress)
		{
			MoveEffect(progress);
			Play();
		}

		public void PlayFull()
		{
			PlayTweens(fullEffect);
		}

		private void MoveEffect(float progress)
		{
			if (effect == null) {
				return;
			}
			Vector3 position = effect.transform.localPosition;
			// progress is clamped to 0–1 before scaling: 0.4 on a bar 200 wide puts the glow at x
			// 80, and y and z are kept.
			position.x = barWidth * Mathf.Clamp01(progress);
			effect.transform.localPosition = position;
		}

		private static void PlayTweens(GameObject target)
		{
			if (target == null) {
				return;
			}
			// The target is switched on, and every tween under it, including inactive ones,
			// restarts from the beginning.
			target.SetActive(true);
			foreach (UITweener tween in target.GetComponentsInChildren<UITweener>(true)) {
				tween.Reset();
				tween.Play(true);
			}
		}
	}
}
