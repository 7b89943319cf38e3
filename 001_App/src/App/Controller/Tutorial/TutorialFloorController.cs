/*
 * Base for floor tutorial steps that show the player, a visitor and a table. OnLoad starts the
 * music and loads the NPC given by GetNpcId. It publishes the NPC and the player's avatar and
 * updates the table when GetInitTable returns one, then notifies and runs the base step load.
 * Setup places the player at -300 and the visitor at 300. When the load animation ends the player
 * appears, and the visitor's appear events trigger the player's welcome and a frolic animation.
 */
using UnityEngine;
using System.Collections;
using App.Controller.Common;
using App.Model.Floor;
using App.View.Common.Bind;
using App.View.Floor;

namespace App.Controller.Tutorial
{
	public class TutorialFloorController : TutorialStepController 
	{
		#region inspector
		[SerializeField]
		protected FloorMyView myAvatar;
		
		[SerializeField]
		protected FloorVisitorView visitorAvatar;
		
		[SerializeField]
		protected TableContainerView tableContainer;
		#endregion
		
		protected TableAnimation tableAnime;
		protected Table table;
		
		#region 初期化
		public override IEnumerator OnLoad(ControllerRequest request)
		{
			Sy.Util.SyAudio.PlayBGM("BGM_002");
			
			loadAnimationCompleted = new AnimationComplete(OnAnimationCompleted);
			
			// NPCアバターのロード
			var service = new Service.AvatarService();
			yield return StartCoroutine(service.RequestNpc(GetNpcId()));
			if(service.NpcAvatar == null){
				yield break;
			}
			
			dispatcher.Set ("Mio", service.NpcAvatar);
			dispatcher.Set ("MyAvatar", Global.UserService.OwnUser.avatar);
			
			// テーブル情報更新
			var table = GetInitTable();
			// A null table leaves the table view as it was.
			if(table != null){
				tableContainer.UpdateWidget(table);
			}
			
			dispatcher.Notify();
			
			yield return StartCoroutine(base.OnLoad(request));
		}
		
		#endregion
		
		#region 演出
		
		/// <summary>
		/// 客が表示されたとき
		/// </summary>
		public void onVisitorAppear()
		{
			StartCoroutine(myAvatar.Welcome());
		}
		#endregion
		
		protected override void Setup ()
		{
			myAvatar.transform.localPosition = new Vector3(-300, 0, 0);
			visitorAvatar.transform.localPosition = new Vector3(300, 0, 0);
		}
		#region 抽象メソッド実装
		protected virtual Table GetInitTable()
		{
			return null;
		}
		
		/// <summary>
		/// Subclasses override this to pick another NPC; 1 is the default.
		/// </summary>
		protected virtual int GetNpcId()
		{
			return 1;
		}
		#endregion
		
		#region 抽象メソッド実装
		protected IEnumerator OnAnimationCompleted()
		{
			visitorAvatar.onAppearComplete += () =>{
				onVisitorAppear();
			};
			
			visitorAvatar.onAppearCompleteAnimation += () =>{
				visitorAvatar.AvatarView.PlayOneShot(AvatarAnimation.FROLIC);
			};
			
			StartCoroutine(myAvatar.Appear());
			
			yield break;
		}

		protected override string GetTutorial ()
		{
			return string.Empty;
		}
		#endregion
	}
}
