/*
 * Plays one tutorial step's show and hide sequences. Hide runs the show steps in reverse order:
 * finger, navigator, fade, mock animation, delay. NavigatorMode picks the phases the navigator
 * plays in: Forward only on show, Reverse only on hide, Both on both.
 */
using System.Collections;
using App.View.Tutorial;
using UnityEngine;

namespace App.View.DirectiveTutorial
{
	public class StepView : StepViewBase
	{
		[SerializeField] private NavigatorMode navigatorMode;
		[SerializeField] private Vector3 navigatorPosition;

		public enum NavigatorMode
		{
			Both,
			Forward,
			Reverse
		};

		protected override IEnumerator ShowRoutine()
		{
			if (mockAnimation != null)
			{
				yield return StartCoroutine(mockAnimation.Play());
			}

			if (showDelay > 0f)
			{
				yield return new WaitForSeconds(showDelay);
			}

			yield return StartCoroutine(FadeAnimation(showAnimation));

			if (finger != null)
			{
			    // The finger's trail is started before the finger is activated, when it has a
			    // TrailPosition component.
			    var trail = finger.GetComponent<TrailPosition>();
			    if (trail != null)
			    {
                    trail.Trail();
			    }
                finger.SetActive(true);
			}

			if (navigator != null && navigatorMode != NavigatorMode.Reverse)
			{
				// The navigator is moved to its configured local position each time before it
				// plays forward.
				navigator.transform.localPosition = navigatorPosition;
				navigator.gameObject.SetActive(true);
				yield return StartCoroutine(navigator.Play(true));
			}
		}

		protected override IEnumerator HideRoutine()
		{
			if (finger != null)
			{
				finger.SetActive(false);
			}

			// In Forward mode the navigator stays visible after hide, because only the show phase
			// plays it.
			if (navigator != null && navigatorMode != NavigatorMode.Forward)
			{
				yield return StartCoroutine(navigator.Play(false));
				navigator.gameObject.SetActive(false);
			}

			yield return StartCoroutine(FadeAnimation(hideAnimation));

			if (mockAnimation != null)
			{
				yield return StartCoroutine(mockAnimation.PlayReverse());
			}

			if (hideDelay > 0f)
			{
				yield return new WaitForSeconds(hideDelay);
			}
		}
	}
}
