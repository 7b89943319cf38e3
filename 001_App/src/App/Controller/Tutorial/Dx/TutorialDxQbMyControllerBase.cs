/*
 * Shared load for the Qb My-scene steps. It starts the background music, loads NPC 1 and publishes
 * it under Mio, then dresses the player's avatar and waits for that to finish before the base step
 * load. If the NPC request returns nothing, loading stops before dress-up and the base load.
 */
using UnityEngine;
using System.Collections;
using App.Model;
using App.View;
using App.View.Common;
using App.View.Common.Bind;
using App.Controller.Common;

namespace App.Controller.Tutorial.Dx
{
	public abstract class TutorialDxQbMyControllerBase : TutorialStepController 
	{
		#region inspector
		[SerializeField]
		protected MyAvatarView myAvatar;
		#endregion

		#region 初期化
		public override IEnumerator OnLoad(ControllerRequest request)
		{
			Sy.Util.SyAudio.PlayBGM("BGM_002");
			
			// NPCアバターのロード
			var service = new Service.AvatarService();
			yield return StartCoroutine(service.RequestNpc(1));
			
			if(service.NpcAvatar == null){
				yield break;
			}
			
			dispatcher.Set ("Mio", service.NpcAvatar);
			dispatcher.Notify();
			
			yield return StartCoroutine(DressupMyAvatar());
			
			yield return StartCoroutine(base.OnLoad(request));
		}
		#endregion

		#region 共通着替え処理
		protected IEnumerator DressupMyAvatar()
		{
			bool isDressedUp = false;
			myAvatar.gameObject.SetActive(true);
			// The callback shows the finished view and sets the flag that the loop below polls
			// each fixed update.
			myAvatar._onDressUpDone += (AvatarViewBase view) =>{
				view.gameObject.SetActive(true);
				view.renderer.enabled = true;
				isDressedUp = true;
			};
			myAvatar.DressupAvatar(Global.UserService.OwnUser.avatar);
			
			while(!isDressedUp){
				yield return new WaitForFixedUpdate();
			}
			
			// Set after dress-up completes, so the sprite depth applies to the dressed avatar.
			myAvatar.SsSprite.depth_ = 2;
		}
		#endregion
	}
}
