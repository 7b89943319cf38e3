/*
 * Play restarts a coroutine that shows each whole number from the start value to the end value,
 * waiting stepSeconds between them, then raises OnFinish. Counting 3 to 5 shows 3, 4, 5 over two
 * waits.
 */
using System;
using System.Collections;
using UnityEngine;

namespace App.Utils
{
	/// <summary>
	/// A label that counts from one number to another a step at a time, then raises OnFinish.
	/// </summary>
	public class NumberView : MonoBehaviour
	{
		public enum AnimationSpeed
		{
			normal,
			fast,
		}

		[SerializeField] protected UILabel label;

		public event Action OnFinish;

		private float stepSeconds = 0.1f;

		public void SetAnimationSpeed(AnimationSpeed speed)
		{
			stepSeconds = (speed == AnimationSpeed.fast) ? 0.05f : 0.1f;
		}

		public void Play(int from, int to)
		{
			// Stops a count still running, so two counts never write the label at once and the
			// stopped one never raises OnFinish.
			StopAllCoroutines();
			StartCoroutine(Count(from, to));
		}

		private IEnumerator Count(int from, int to)
		{
			int step = (to >= from) ? 1 : -1;
			int value = from;
			Show(value);
			// Equal values show once and finish with no wait.
			while (value != to) {
				yield return new WaitForSeconds(stepSeconds);
				value += step;
				Show(value);
			}
			if (OnFinish != null) {
				OnFinish();
			}
		}

		private void Show(int value)
		{
			if (label != null) {
				label.text = value.ToString();
			}
		}
	}
}
