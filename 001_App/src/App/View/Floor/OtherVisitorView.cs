/*
 * Animates the player's avatar as a visitor in another room, walking in from x 300 to the origin
 * and back out again. The appeared flag keeps Appear and Disappear from running twice, and it
 * changes only when each walk's tween completes. Request shows the request object for three
 * seconds.
 */
using System.Collections;
using App.Util;
using App.View.Common.Bind;

using Holoville.HOTween;

using Sy.Util;
using UnityEngine;

namespace App.View.Floor
{
	public class OtherVisitorView :ViewBase
	{
		#region save
		[SerializeField]
		protected MyAvatarView avatarView;
		#endregion
		protected GameObject request;
		#region save
		protected bool appeared;
		#endregion
		
		#region view
		#endregion
		
		#region delegate
		#endregion
		
		public MyAvatarView AvatarView {
			get{return avatarView;}
		}
		
		#region override UnityEngine
		public override void Awake(){
			base.Awake();
			// Starts at x 300, the same spot Disappear walks back to.
			transform.localPosition = new Vector3(300, 0, 0);
			appeared = false;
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

		#region custom
		/// <summary>
		/// 訪問者が登場する
		/// </summary>
		public void Appear()
		{
			if (appeared) {
				return;
			}

			transform.localRotation = new Quaternion (0, 0, 0, 0);
			avatarView.PlayAnimation (AvatarAnimation.WALK);
			
			HOTween.To (transform, 1.0f, new TweenParms ().Prop ("localPosition", new Vector3 (0, 0, 0)).OnComplete (() => {
				avatarView.PlayAnimation (AvatarAnimation.STAND);
				// Set only when the tween ends, so a Disappear called during the walk-in returns
				// without moving.
				appeared = true;
			}));
		}
		/// <summary>
		/// お客さん帰還挨拶
		/// </summary>
		public void Disappear()
		{
			if (!appeared) {
				return;
			}
			
			transform.localRotation = new Quaternion (0, 180.0f, 0, 0);

			
			avatarView.PlayAnimation (AvatarAnimation.WALK);

			HOTween.To (transform, 1.0f, new TweenParms ().Prop ("localPosition", new Vector3 (300, 0, 0)).OnComplete (() => {
				avatarView.PlayAnimation (AvatarAnimation.STAND);
				// While the walk-out is running, appeared is still true, so an Appear call then
				// returns at once.
				appeared = false;
			}));
		}
		/// <summary>
		/// 料理を食べた後の挨拶
		/// </summary>
		public void Eat()
		{
			avatarView.PlayAnimation (AvatarAnimation.WALK); 
			// The avatar stands again after half a second; the delay is started and not awaited.
			StartCoroutine(WaitAndPlay(0.5f,AvatarAnimation.STAND));	
		}
		
		public IEnumerator Request()
		{
			SetActiveRequest(true);
			yield return new WaitForSeconds(3f);
			SetActiveRequest(false);
		}
		
		public void SetActiveRequest(bool flag)
		{
			request.SetActive(flag);
		}
		
		protected IEnumerator WaitAndPlay(float second,AvatarAnimation animation)
		{
			yield return new WaitForSeconds (second);
			avatarView.PlayAnimation (animation);
		}

		/// <summary>
		/// 満足げな話
		/// </summary>
		/// <returns>The satisfy.</returns>
		/// <param name="message">Message.</param>
		public IEnumerator Satisfy(string message){

			yield return new WaitForSeconds(1f);
		}
		
		#endregion
		
	}
}
