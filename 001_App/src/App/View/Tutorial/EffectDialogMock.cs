/*
 * Plays an avatar entrance. Play sets the avatar up in its standing pose, passes the four
 * bgmVolume components to FadeInOutBgmVolume and plays a sound effect. It then waits for the
 * container's Appear coroutine and a further half second, and plays the configured one-shot
 * animation together with a voice clip. PlayReverse does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using App.View.Common.Bind;

namespace App.View.Tutorial
{
	public class EffectDialogMock : MockAnimation
	{
		[SerializeField]
		private AvatarContainerViewBase		avatarContainer;
		[SerializeField]
		private AvatarAnimation				avatarAnimation = AvatarAnimation.GLAD;
		[SerializeField]
		private Vector4						bgmVolume = new Vector4(0.2f, 3f, 0, 60);

		public override System.Collections.IEnumerator	Play()
		{
			avatarContainer.Init();
			avatarContainer.AvatarView.UpdateView();
			avatarContainer.AvatarView.PlayAnimation(AvatarAnimation.STAND);
			Sy.Util.SyAudio.FadeInOutBgmVolume(bgmVolume.x, bgmVolume.y, bgmVolume.z, bgmVolume.w);
			Sy.Util.SyAudio.PlaySE("SE_006");
			yield return StartCoroutine(avatarContainer.Appear());
			yield return new WaitForSeconds(0.5f);
			avatarContainer.AvatarView.PlayOneShot(avatarAnimation, AvatarAnimation.DANCE);
			Sy.Util.SyAudio.PlayCV("VC_002");
		}

		public override System.Collections.IEnumerator	PlayReverse()
		{
			yield break;
		}
	}
}
