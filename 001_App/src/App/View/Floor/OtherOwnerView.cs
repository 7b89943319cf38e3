/*
 * Animates the owner avatar when the player visits another room, showing a balloon message with a
 * welcome or a thanks line. Both greetings walk, wait for the balloon coroutine to finish, then
 * start a separate half-second delay before standing.
 */
using System.Collections;
using App.View.Common;
using App.View.Common.Bind;
using Holoville.HOTween;
using Sy.Util;
using UnityEngine;

namespace App.View.Floor
{
	public class OtherOwnerView :ViewBase
	{
		#region define
		/** 他人の部屋のオーバビュー,紫の木 **/
		#endregion
		
		#region property
		private const string OWNER_MESSAGE_WELCOME = "どれでも好きなの食べていいよ！";
		private const string OWNER_MESSAGE_EATED = "ありがとう！!";
		#endregion
		
		#region view
		[SerializeField]
		protected FriendAvatarView avatarView;
		[SerializeField]
		protected BallonMessageView messageView;
		#endregion

		#region delegate
		#endregion
		
		/// <summary>
		/// Read-only access to the serialized avatar.
		/// </summary>
		public FriendAvatarView AvatarView {
			get{
				return avatarView;
			}
		}
		
		#region override UnityEngine
		public override void Awake(){
			base.Awake();
		}
		#endregion
		
		#region override ViewBase
		/// <summary>
		/// UpdateView
		/// </summary>
		public override void UpdateView()
		{
		}
		#endregion

		#region define
		/// <summary>
		/// お迎えの挨拶
		/// </summary>
		public IEnumerator  Welcome(){
			avatarView.PlayAnimation (AvatarAnimation.WALK); 
			yield return StartCoroutine(messageView.Show(OWNER_MESSAGE_WELCOME));

			// Started and not yielded on, so Welcome ends at once and the stand follows 0.5
			// seconds later while the caller goes on.
			StartCoroutine(WaitAndPlay(0.5f,AvatarAnimation.STAND));
		}
		
		/// <summary>
		/// お客さん帰還挨拶
		/// </summary>
		public IEnumerator Eated()
		{
			avatarView.PlayAnimation (AvatarAnimation.WALK); 
			// The thanks message is shown the same way as the welcome, with the balloon coroutine
			// awaited before the delayed stand.
			yield return StartCoroutine(messageView.Show(OWNER_MESSAGE_EATED));
			
			StartCoroutine(WaitAndPlay(0.5f,AvatarAnimation.STAND));
			
		}

		protected IEnumerator WaitAndPlay(float second,AvatarAnimation animation)
		{
			yield return new WaitForSeconds (second);
			avatarView.PlayAnimation (animation);
		}
		#endregion		
	}
}
