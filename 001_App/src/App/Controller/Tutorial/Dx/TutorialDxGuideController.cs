/*
 * Runs the guide step in which NPC 1 walks in and bows. OnLoad publishes the NPC and the player's
 * nickname through Dispatcher before the base step load. Setup parks the avatar at -280 and starts
 * its walk. After the load animation, a sound plays and 0.8 seconds later the position tween
 * starts. OnFinishWalk, received by message, plays the bow and then stand animations and sends
 * OnNextStep.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using App.Model;
using App.View;
using App.View.Common.Bind;
using App.Controller.Common;

namespace App.Controller.Tutorial.Dx
{
	public class TutorialDxGuideController : TutorialStepController 
	{
		#region inspector
		[SerializeField]
		private CharaAvatarView charaAvatar;

		[SerializeField]
		private TweenPosition tweenAvatar;
		#endregion

		#region 初期化
		public override IEnumerator OnLoad(ControllerRequest request)
		{
			loadAnimationCompleted = new AnimationComplete(OnAnimationCompleted);
			
			// NPCアバターのロード
			var service = new Service.AvatarService();
			yield return StartCoroutine(service.RequestNpc(1));
			// Without an NPC avatar the base step load never runs.
			if(service.NpcAvatar == null){
				yield break;
			}
			
			Dispatcher.Set ("Mio", service.NpcAvatar);
			Dispatcher.Set("Nickname", Global.UserService.OwnUser.nickname);
			Dispatcher.Notify();
			
			yield return StartCoroutine(base.OnLoad(request));
		}
		
		protected override void Setup ()
		{
			tweenAvatar.gameObject.transform.localPosition = new Vector3(-280, 0, 0);
			charaAvatar.PlayAnimation(AvatarAnimation.WALK);
		}
		#endregion
		
		#region 演出
		protected IEnumerator OnAnimationCompleted()
		{
			Sy.Util.SyAudio.PlaySE("SE_007");
			
			yield return new WaitForSeconds(0.8f);
			
			tweenAvatar.Play();
		}
		#endregion

		#region 抽象メソッド実装
		protected override string GetTutorial ()
		{
			return "guide";
		}
		#endregion
		
		#region SendMessages
		public void OnFinishWalk()
		{
			charaAvatar.PlayOneShot(AvatarAnimation.BOW, AvatarAnimation.STAND, ()=>{
				base.gameObject.SendMessage("OnNextStep");
			});
		}
		#endregion
	}
}
