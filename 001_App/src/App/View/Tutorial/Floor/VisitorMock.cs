/*
 * Awake hides the balloon. Play waits waitSecond, shows the balloon, then waits animeWaitSecond
 * and plays a one-shot animation on the avatar. An animeWaitSecond of exactly -1 stops after the
 * balloon; any other negative value still reaches the animation.
 */
using System.Collections;
using App.Controller;
using App.Model;
using App.Model.Floor;
using App.View.Common.Bind;
using UnityEngine;

namespace App.View.Tutorial.Floor
{
	public class VisitorMock : MockAnimation
	{
		[SerializeField]
		private GameObject		balloon;
		[SerializeField]
		private AvatarViewBase	avatar;
		[SerializeField]
		private float			waitSecond = 3.5f;
		[SerializeField]
		private float			animeWaitSecond = 0.5f;

		private void	Awake()
		{
			balloon.SetActive(false);
		}

		public override System.Collections.IEnumerator	Play()
		{
			yield return new WaitForSeconds(waitSecond);
			balloon.gameObject.SetActive(true);
			if (animeWaitSecond == -1) {
				yield break;
			}
			yield return new WaitForSeconds(animeWaitSecond);
			avatar.PlayOneShot(AvatarAnimation.UNADUKU_SHORT);
		}

		public override System.Collections.IEnumerator	PlayReverse()
		{
			yield break;
		}
	}
}
