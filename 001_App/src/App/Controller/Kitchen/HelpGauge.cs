/*
 * Fills a slider from 0 to 1 over duration seconds, then destroys its own object.
 */
using System.Collections;
using UnityEngine;

namespace App.Controller.Kitchen
{
	/// <summary>
	/// お手伝いしたときのゲージ演出。ゲージを満たしたら自分を消す（HelpManagerは消えるのを待つ）
	/// </summary>
	public class HelpGauge : MonoBehaviour
	{
		[SerializeField]
		protected UISlider gauge;

		// 満たすまでの秒数
		[SerializeField]
		protected float duration = 1.0f;

		IEnumerator Start()
		{
			float time = 0f;
			while (time < duration) {
				if (gauge != null) {
					gauge.value = time / duration;
				}
				yield return null;
				// Time grows only after the yield, so the first frame shows 0; a duration of 0 or
				// less skips the loop and jumps straight to 1.
				time += Time.deltaTime;
			}
			if (gauge != null) {
				gauge.value = 1f;
			}
			Destroy(gameObject);
		}
	}
}
