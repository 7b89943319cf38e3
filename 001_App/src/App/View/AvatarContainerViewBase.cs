/*
 * Base view for an avatar that jumps in and out and shows speech balloons. Awake calls Init, which
 * parks the container at hidePosition and starts the stand animation. Appear and Disappear are
 * coroutines that tween the local position with HOTween and yield every frame until the tween's
 * OnComplete sets a local flag, so a caller can yield on them to wait for the move to end. Talk
 * and Speak drive the balloon view.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using App.View.Common.Bind;


namespace App.View
{
	public class AvatarContainerViewBase : ViewBase
	{
#region [Properties.

		public AvatarViewBase AvatarView
		{
			get
			{
				return avatarView;
			}
		}

#endregion [Properties]


		[SerializeField]
		protected AvatarViewBase avatarView;
		[SerializeField]
		protected App.View.Common.BallonMessageView messageView;
		[SerializeField]
		protected Vector3 hidePosition = new Vector3(0f, 0f, 0f);


		public override void Awake()
		{
			base.Awake();

			Init();
		}

		public virtual void Init()
		{
			transform.localPosition = hidePosition;
			avatarView.PlayAnimation( AvatarAnimation.STAND );
		}

		public virtual IEnumerator Appear()
		{
			bool complete = false;

			transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
			avatarView.PlayAnimation( AvatarAnimation.JUMP );
			// 移動.
			HOTween.To( transform, 0.4f,
						new TweenParms().Prop( "localPosition", new Vector3(0f, 0f, 0f), false ).
						OnComplete(
							delegate {
								avatarView.PlayAnimation( AvatarAnimation.STAND );
								complete = true;
							}
						)
					  );

			// Ends only after OnComplete has run, by which time the avatar is back in STAND.
			while( !complete )
			{
				yield return 0;
			}
		}
		
		public virtual IEnumerator Disappear()
		{
			bool complete = false;

			transform.localRotation = new Quaternion(0f, 180f, 0f, 0f);
			avatarView.PlayAnimation( AvatarAnimation.JUMP );
			// 移動.
			HOTween.To( transform, 0.8f,
						new TweenParms().Prop( "localPosition", hidePosition, false ).
						OnComplete(
							delegate {
								avatarView.PlayAnimation( AvatarAnimation.STAND );
								complete = true;
							}
						)
					  );

			// Disappear takes 0.8 seconds, twice as long as Appear, and ends back at hidePosition.
			while( !complete )
			{
				yield return 0;
			}
		}

		public virtual IEnumerator Talk( string message )
		{
			avatarView.PlayAnimation( AvatarAnimation.WALK );
			// The walk animation runs for exactly as long as the balloon's Show coroutine.
			yield return StartCoroutine( messageView.Show( message ) );
			avatarView.PlayAnimation( AvatarAnimation.STAND );
		}

		public virtual IEnumerator Speak( string message )
		{
			// The balloon is turned off for 0.3 seconds before the new message is set and its
			// animation played.
			messageView.gameObject.SetActive( false );
			yield return new WaitForSeconds( 0.3f );
			messageView.gameObject.SetActive( true );
			messageView.Message = message;
			messageView.PlayAnimation();
		}

		public virtual void SetActiveMessage( bool active )
		{
			messageView.gameObject.SetActive( active );
			messageView.PlayAnimation();
		}
	}
}
