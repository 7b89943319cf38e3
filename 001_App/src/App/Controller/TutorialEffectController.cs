/*
 * Tutorial version of the effect dialog. It adjusts the BGM volume before the base load and
 * notifies the dispatcher after it. Play switches music, waits for the avatar to appear and plays
 * its animation. A second later it turns on kamifubukiParticle and hanabiParticle, each only if
 * assigned.
 */
using UnityEngine;
using System.Collections;

namespace App.Controller
{
	public class TutorialEffectController : EffectDialogController
	{
		#region 初期化
		public override IEnumerator OnLoad (ControllerRequest request)
		{
			Sy.Util.SyAudio.FadeInOutBgmVolume(0.2f, 3.0f, 0.0f, 60.0f);
			yield return StartCoroutine(base.OnLoad (request));
			
			dispatcher.Notify();
		}
		#endregion
		protected override IEnumerator Play ()
		{
			Sy.Util.SyAudio.PlayBGM("BGM_012");
			
			yield return StartCoroutine(avatarContainer.Appear());
			avatarContainer.AvatarView.PlayAnimation(__animation);
			
			yield return new WaitForSeconds(1.0f);
			
			if(kamifubukiParticle != null){
				kamifubukiParticle.SetActive(true);
			}

			if(hanabiParticle != null){
				hanabiParticle.SetActive(true);
			}
		}
	}
}
