/*
 * Slides an icon menu with a position tween. Every time the slide finishes, the rotation tween is
 * toggled through the handler registered in Awake. mode decides which calls toggle the slide: Play
 * for Forward or Both, PlayReverse for Reverse or Both. PlayReverse also disables the present
 * button, and both calls wait animationWait seconds whatever the mode.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace App.View.Tutorial
{
	public class IconMenuMock : MockAnimation
	{
		public enum Mode
		{
			Forward,
			Reverse,
			Both
		}

		[SerializeField] private UIButton presentButton;
		[SerializeField] private TweenPosition slide;
		[SerializeField] private TweenRotation rotate;
		[SerializeField] private Mode mode = Mode.Both;
		[SerializeField] private float animationWait = 0.3f;
		
		void Awake()
		{
			slide.onFinished.Add(new EventDelegate(OnSlideFinish));
		}

		public override IEnumerator Play()
		{
			if (mode == Mode.Forward || mode == Mode.Both)
				slide.Toggle();
				
			yield return new WaitForSeconds(animationWait);
		}

		public override IEnumerator PlayReverse()
		{
			if (presentButton != null)
				presentButton.enabled = false;
			
			if (mode == Mode.Reverse || mode == Mode.Both)
				slide.Toggle();
				
			yield return new WaitForSeconds(animationWait);
		}
				
		private void OnSlideFinish()
		{
			rotate.Toggle();
		}
	}
}
