/*
 * Drives a visiting NPC avatar on the floor: walking in from hidePosition, greeting, eating,
 * showing a request balloon, and walking out to x 300. The appeared flag gates the walk-in and the
 * walk-out, and it turns true only when ApperComplete runs after the greeting animation. Two
 * events let listeners react when the walk-in tween ends; if onAppearCompleteAnimation has a
 * subscriber, this class plays no greeting of its own.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;
using App.Util;
using App.View.Common;
using App.View.Common.Bind;

namespace App.View.Floor
{
	public class FloorVisitorView : AvatarContainerViewBase
	{
		#region view
		[SerializeField]
		protected GameObject satistiedAnimation;
		[SerializeField]
		protected GameObject request;
		#endregion

		public delegate void OnAppearComplete();

		protected bool appeared;


		public override void Awake ()
		{
			base.Awake ();
			// Places the visitor at hidePosition, ready for Appear to walk it to the origin.
			ResetVisitor();
		}

		public void ResetVisitor(){
			transform.localPosition = hidePosition;
			appeared = false;

		}

		public override void UpdateView ()
		{
		}
		#region custom
		public event OnAppearComplete onAppearComplete;			//!<露天NPCの登場が完了した時呼ばれるコールバック
		public event OnAppearComplete onAppearCompleteAnimation; //!< 来訪NPCの登場アニメが完了したとき呼ばれるコールバック
		/// <summary>
		/// お迎えの挨拶
		/// </summary>
		public void Appear() {
			if (appeared) {
				return;
			}
			
			if (!avatarView.isTurnLeft ()) {
				avatarView.TurnLeft ();
			}
			// The renderer is turned back on here because Disappear turns it off when the walk-out
			// ends.
			avatarView.renderer.enabled = true;
			avatarView.PlayAnimation (AvatarAnimation.WALK);

			HOTween.To (transform, 1.0f, new TweenParms ().Prop ("localPosition", new Vector3 (0, 0, 0)).OnComplete (() => {
				//露天NPCの登場完了時に呼ぶ

				if(onAppearComplete != null) {
                	onAppearComplete();
				}

				if(onAppearCompleteAnimation != null) {
					onAppearCompleteAnimation();
					// The subscriber runs first, then ApperComplete is registered as the avatar's
					// animation callback; on this path no greeting is played from this class.
					avatarView.setAnimationCallback(ApperComplete);
				}else{
					avatarView.setAnimationCallback(ApperComplete);
					// The greeting plays once, using what ListHelper.GetOnItem returns from BYEBYE
					// and SCRATCH_HEAD; when it ends, ApperComplete sets the play count back to 0.
					avatarView.setPlayCount(1);
					var animType = ListHelper.GetOnItem(new[] {
							AvatarAnimation.BYEBYE, AvatarAnimation.SCRATCH_HEAD} );
					avatarView.PlayAnimation (animType);					
				}

			}));
		}

		public void ApperComplete(SsSprite sprite){
			avatarView.setPlayCount(0);
			avatarView.PlayAnimation (AvatarAnimation.STAND);
			// Until this line runs, Disappear returns without doing anything, even if the walk-in
			// has already ended.
			appeared = true;
		}
		/// <summary>
		/// お客さん帰還挨拶
		/// </summary>
		public void Disappear()
		{
			if (!appeared) {
				return;
			}
			// Cleared before the tween starts, so a second Disappear during the walk-out returns
			// at once.
			appeared = false;
			
			if (!avatarView.isTurnRight ()) {
				avatarView.TurnRight ();
			}

			avatarView.PlayAnimation (AvatarAnimation.WALK);
			HOTween.To (transform, 1.0f, new TweenParms ().Prop ("localPosition", new Vector3 (300, 0, 0)).OnComplete (() => {
				avatarView.ReleaseTexture();
				avatarView.PlayAnimation (AvatarAnimation.STAND);
				avatarView.renderer.enabled = false;
			}));
		}

		/// <summary>
		/// 料理を食べた後の挨拶
		/// </summary>
		public void Eat()
		{
			avatarView.PlayAnimation (AvatarAnimation.WALK); 
			StartCoroutine(WaitAndPlay(0.5f,AvatarAnimation.STAND));	
		}
		
		public IEnumerator Request()
		{
			SetActiveRequest(true);
			request.transform.FindChild ("Message").GetComponent<BallonMessageView> ().PlayAnimation ();
			yield return new WaitForSeconds(3f);
			SetActiveRequest(false);
		}

		public void SetActiveRequest(bool flag)
		{
		}

		protected IEnumerator WaitAndPlay(float second,AvatarAnimation animation)
		{
			yield return new WaitForSeconds (second);
			avatarView.PlayAnimation (animation);
		}

		public IEnumerator Satisfy(string message){

			satistiedAnimation.GetComponent<SsSprite>().Play();
			AvatarView.PlayAnimation (AvatarAnimation.BYEBYE);
			Disappear();
			yield return new WaitForSeconds(1f);
			satistiedAnimation.GetComponent<SsSprite>().Pause();
		}

		/// <summary>
		/// 食材食べアニメーション時
		/// </summary>
		public void EatMock()
		{
			avatarView.setPlayCount (0);
			avatarView.PlayAnimation (AvatarAnimation.TABERU_FLOOR);
		}

		/// <summary>
		/// イートアニメーション 
		/// </summary>
		public void EatEnd()
		{
			avatarView.PlayAnimation (AvatarAnimation.STAND);
		}

		/// <summary>
		/// ゲッター
		/// </summary>
		/// <returns>The  appeard.</returns>
		public bool IsAppeard()
		{
			return appeared;
		}
		#endregion
		
	}
}
