using System;
using System.Collections;
using App.View.Tutorial;
using UnityEngine;

namespace App.View.DirectiveTutorial
{
	/// <summary>
	/// One step of a directive tutorial, shown and hidden by its DirectiveTutorialController (a
	/// parent). The step calls the controller by message: showMessage when it starts to show, and
	/// autoStepMessage from AutoStep with a callback that moves on to the next step. A tap on the
	/// step's collider moves on too.
	/// </summary>
	public abstract class StepViewBase : MonoBehaviour
	{
		[SerializeField] protected MockAnimation mockAnimation;
		[SerializeField] protected float showDelay;
		[SerializeField] protected float hideDelay;
		[SerializeField] protected TweenAlpha showAnimation;
		[SerializeField] protected TweenAlpha hideAnimation;
		[SerializeField] protected GameObject finger;
		[SerializeField] protected Navigator navigator;
		[SerializeField] protected string showMessage;
		[SerializeField] protected string autoStepMessage;

		// The tutorial's backdrop; it fades along with the step.
		private UITexture texture;

		public IEnumerator Show(UITexture texture)
		{
			this.texture = texture;
			gameObject.SetActive(true);
			if (!string.IsNullOrEmpty(showMessage))
			{
				SendMessageUpwards(showMessage, SendMessageOptions.DontRequireReceiver);
			}
			yield return StartCoroutine(ShowRoutine());
		}

		public IEnumerator Hide()
		{
			yield return StartCoroutine(HideRoutine());
			gameObject.SetActive(false);
		}

		public void AutoStep()
		{
			if (string.IsNullOrEmpty(autoStepMessage))
			{
				return;
			}
			Action next = () => SendMessageUpwards("OnNextStep");
			SendMessageUpwards(autoStepMessage, next, SendMessageOptions.DontRequireReceiver);
		}

		public GameObject GetFinger()
		{
			return finger;
		}

		protected virtual IEnumerator ShowRoutine()
		{
			yield return StartCoroutine(FadeAnimation(showAnimation));
		}

		protected virtual IEnumerator HideRoutine()
		{
			yield return StartCoroutine(FadeAnimation(hideAnimation));
		}

		/// <summary>
		/// Plays the tween from its start and fades the backdrop to the same alpha; ends with the tween.
		/// </summary>
		protected IEnumerator FadeAnimation(TweenAlpha animation)
		{
			if (animation == null)
			{
				yield break;
			}
			if (texture != null)
			{
				TweenAlpha.Begin(texture.gameObject, animation.duration, animation.to);
			}
			animation.Play(true);
			animation.Reset();
			while (animation.enabled)
			{
				yield return null;
			}
		}

		private void OnClick()
		{
			SendMessageUpwards("OnNextStep");
		}
	}
}
