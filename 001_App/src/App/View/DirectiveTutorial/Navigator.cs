using System.Collections;
using UnityEngine;

namespace App.View.DirectiveTutorial
{
	/// <summary>
	/// The guide shown with a step: Play runs the tweens under it forward (coming in) or backward
	/// (going out) and ends when they all have.
	/// </summary>
	public class Navigator : MonoBehaviour
	{
		public IEnumerator Play(bool isForward)
		{
			UITweener[] tweens = GetComponentsInChildren<UITweener>();
			foreach (UITweener tween in tweens)
			{
				tween.Play(isForward);
				tween.Reset();
			}
			foreach (UITweener tween in tweens)
			{
				while (tween.enabled)
				{
					yield return null;
				}
			}
		}
	}
}
