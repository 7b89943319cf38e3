/*
 * Gacha tutorial step. OnLoad loads NPC 1 and publishes it, then requests the tutorial gacha
 * before the base step load. It publishes the gacha's list and collection, and the first entry's
 * normal image as GachaMainImage. A missing NPC or gacha result ends the load early.
 */
using UnityEngine;
using System.Collections;
using App.Controller.Common;
using App.View.Common.Bind;
using App.Service;
using App.Model.Tutorial;

namespace App.Controller.Tutorial
{
	public class TutorialGachaController : TutorialStepController 
	{
		#region inspector
		[SerializeField]
		private CharaAvatarView charaAvatar;
		#endregion

		#region 初期化
		public override IEnumerator OnLoad(ControllerRequest request)
		{
			loadAnimationCompleted = new AnimationComplete(OnAnimationCompleted);
			
			// NPCアバターのロード
			var service = new AvatarService();
			yield return StartCoroutine(service.RequestNpc(1));
			
			if(service.NpcAvatar == null){ yield break; }
			
			Dispatcher.Set ("Mio", service.NpcAvatar);
			Dispatcher.Notify();
			
			var tutorialService = new TutorialService();
			yield return StartCoroutine(tutorialService.RequestGacha());

			if(tutorialService.tutorialGacha == null) { yield break; }
			// An empty list still publishes GachaList and GachaCollection, only without a main
			// image.
			if(tutorialService.tutorialGacha.list.Count > 0)
			{
				Dispatcher.Set("GachaMainImage", tutorialService.tutorialGacha.list[0].normalImage);
			}
				
			Dispatcher.Set("GachaList", tutorialService.tutorialGacha.list);
			Dispatcher.Set("GachaCollection", tutorialService.tutorialGacha.collection);
			yield return StartCoroutine(base.OnLoad(request));
		}
		
		protected override void Setup ()
		{
        }
		#endregion
		
		#region 演出
		protected IEnumerator OnAnimationCompleted()
		{
			yield break;
		}
		#endregion

		#region 抽象メソッド実装
		protected override string GetTutorial ()
		{
			return string.Empty;
		}
		#endregion
	}
}
