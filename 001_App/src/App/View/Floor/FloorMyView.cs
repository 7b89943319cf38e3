/*
 * Animates the player's own avatar on the floor: a bowing welcome with a voice clip, walking out
 * to hand over a condiment, and walking back. The coroutines wait on HOTween completion callbacks
 * by polling a local flag each frame, so callers have to run them with StartCoroutine or yield on
 * them. GiveCondiment leaves the avatar at x 270, and Return walks it back to the origin.
 */
using System.Collections;
using App.Model.Floor.Events;
using App.Util;
using App.View.Common;
using App.View.Common.Bind;
using Holoville.HOTween;
using Sy.Util;
using UnityEngine;
namespace App.View.Floor
{
	public class FloorMyView :AvatarContainerViewBase  
	{
		#region view
		[SerializeField]
		protected WebImageView condiment;
		#endregion

		#region delegate
		#endregion
		
		#region override
		public override void Awake(){
			base.Awake();
		}
		
		public override void UpdateView()
		{
		}
		#endregion
		
		#region define
		#endregion
		
		#region implicit override

		public override IEnumerator Appear(){
			yield return StartCoroutine(base.Appear());

		}

		public IEnumerator Welcome(){
			avatarView.PlayAnimation (AvatarAnimation.BOW);
			SyAudio.PlayCV("VC_009");

			yield return new WaitForSeconds (1.8f);
			avatarView.PlayAnimation (AvatarAnimation.STAND);
		}


		#endregion
		public IEnumerator GiveCondiment(Condiment condiment){
			var complete = false;
			this.condiment.ImageUrl = condiment.image_url;
			this.condiment.Repaint();
			this.condiment.gameObject.SetActive (true);

			avatarView.PlayAnimation (AvatarAnimation.WALK);
			// The condiment image is hidden again when the walk ends, so it is visible only while
			// the avatar carries it.
			HOTween.To (transform, 1.0f, new TweenParms ().Prop ("localPosition", new Vector3 (270, 0, 0)).OnComplete (() => {
				this.condiment.gameObject.SetActive (false);
				avatarView.PlayAnimation (AvatarAnimation.STAND);
				complete = true;
			}));

			// Yields one frame at a time until the tween's OnComplete sets complete, so the effect
			// below starts only after the walk has ended.
			while (!complete) {
				yield return 0;
			}

			//始まる前にやるとすり抜けて見えるので、先にアニメーションを開始
			SSAnimationLoader.LoadAnimation(SSAnimationLoader.AnimationType.FLOOR_CONDIMENT_USE,
			                                gameObject,
			                                new Vector3(0f,50f,0f), Vector3.one);

			yield return 0;
		}

		public IEnumerator Return(){
			var complete = false;

			// Turns the character round for the walk back; the last line turns it face forward
			// again on arrival.
			transform.localRotation = new Quaternion (0, 180.0f, 0, 0);
			
			avatarView.PlayAnimation (AvatarAnimation.WALK);
			HOTween.To (transform, 0.8f, new TweenParms ().Prop ("localPosition", new Vector3 (0, 0, 0)).OnComplete (() => {
				condiment.gameObject.SetActive(false);
				avatarView.PlayAnimation (AvatarAnimation.STAND);

				complete = true;
			}));

			while (!complete) {
				yield return 0;
			}

			transform.localRotation = new Quaternion (0, 0, 0, 0);
		}
	}
}
