/*
 * Slides a menu with an NGUI position tween and fades a background with HOTween. Show and Hide
 * both go through Execute, which flips _isActive and replays the slide. When OnTweenFinish runs
 * after a slide, it spins and springs the button, sets the slide's endpoints for the next run
 * through Toggle, and flips both sound components.
 */
using UnityEngine;
using Holoville.HOTween;
using App.View.Audio;

namespace App.View.Tutorial.Footer
{
	public class TutorialFooterMenuView : MonoBehaviour
	{
		[SerializeField]
		private TweenPosition	menuSlide;
		[SerializeField]
		private TweenPosition	buttonSpring;
		[SerializeField]
		private TweenRotation	buttonRotation;
		[SerializeField]
		private GameObject		show;
		[SerializeField]
		private GameObject		hide;
		[SerializeField]
		private UITexture	background;
		[SerializeField]
		protected bool			isReverse;
		[SerializeField]
		private PlaySEBase		submitSE;
		[SerializeField]
		private PlaySEBase		cancelSE;
		[SerializeField]
		private bool			UseBackgroundMask = true;

		/// <summary>
		/// Changes at the start of each slide, not at its end.
		/// </summary>
		private bool		_isActive;
		private Vector3		position;
		private Vector3		direction;

		public void		Awake()
		{
			menuSlide.enabled = false;
			buttonSpring.enabled = false;
			buttonRotation.enabled = false;

			// position holds the slide's inspector to value, or its from value when isReverse is
			// set, and the other endpoint is zero. isReverse makes the view start active. For
			// example, with isReverse off and to = (0, 300), Toggle prepares a run from (0,0) to
			// (0,300) for the first Show.
			if (!isReverse) {
				position = menuSlide.to;
			}
			else {
				position = menuSlide.from;
				_isActive = !_isActive;
			}
			Toggle();
			
			if (cancelSE != null)
			{
				cancelSE.enabled = false;
			}
		}

		public void		Show()
		{
			if (!_isActive) {
				Execute();
			}
		}

		public void		Hide()
		{
			if (_isActive) {
				Execute();
			}
		}

		public void		OnTweenFinish()
		{
			PlayButtonAnimation();
			Toggle();
			
			if (submitSE != null)
			{
				submitSE.enabled = !submitSE.enabled;
			}
			if (cancelSE != null)
			{
				cancelSE.enabled = !cancelSE.enabled;
			}
		}

		protected void	Execute()
		{
			_isActive = !_isActive;
			menuSlide.Reset();
			menuSlide.Play();

			// The background is activated before it fades to alpha 0.5. On closing it fades to 0
			// but is only deactivated later, by Toggle in OnTweenFinish.
			if (_isActive)
			{
				SetActiveBackground(true);
				
				HOTween.To(
					background,
					menuSlide.duration,
					new TweenParms().Prop("alpha", 0.5f)
				);
			}
			else
			{
				HOTween.To(
					background,
					menuSlide.duration,
					new TweenParms().Prop("alpha", 0f)
				);
			}
		}

		private void	Toggle()
		{
			if (_isActive)
			{
				menuSlide.from = position;
				menuSlide.to = Vector3.zero;
			}
			else
			{
				menuSlide.from = Vector3.zero;
				menuSlide.to = position;
				SetActiveBackground(false);
			}
		}

		private void	PlayButtonAnimation()
		{
			if (_isActive) {
				buttonRotation.from = Vector3.zero;
				buttonRotation.to = Vector3.forward * 180;
			} else {
				buttonRotation.from = Vector3.forward * 180;
				buttonRotation.to = Vector3.zero;
			}

			buttonSpring.Reset();
			buttonRotation.Reset();

			buttonSpring.Play();
			// When isReverse is set, the rotation plays backward, from its to value to its from
			// value.
			buttonRotation.Play(!isReverse);
		}

		public bool		IsActive()
		{
			return _isActive;
		}

		private void	SetActiveBackground(bool isActive)
		{
			// With UseBackgroundMask off, the background is always kept inactive, although Execute
			// still tweens its alpha.
			background.gameObject.SetActive(UseBackgroundMask ? isActive : false);
		}
	}
}
