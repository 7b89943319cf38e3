/*
 * Plays the header curve animation toward an end target, then calls onFinished and hides
 * effectTarget. The target is either one given through SetEndTarget or the player's avatar found
 * by tag and cached.
 */
using UnityEngine;

namespace App.View.Common
{
	public class GainEp : HeaderCurveAnimationManager
	{
		[HideInInspector]
		public int ep;
		[HideInInspector]
		public int category;

		private GameObject endTarget = null;

		public override void Play()
		{
			curve.EndTarget = this.GetEndTarget();

			this.Play(new BezierCurveMoveBase.OnCompleteAction((BezierCurveMoveBase obj, int id) => {
					if (onFinished != null) onFinished();
					effectTarget.SetActive (false);
			}));
		}

		protected GameObject GetEndTarget()
		{
			// The first object tagged MyAvatar that carries a MyAvatarView is cached. If none is
			// found, endTarget stays null and the next Play searches again.
			if (this.endTarget != null) return this.endTarget;

			foreach (var obj in GameObject.FindGameObjectsWithTag("MyAvatar")) {
				var myAvatar = obj.GetComponent<App.View.Common.Bind.MyAvatarView>();
				if (myAvatar != null) {
					endTarget = obj;
					break;
				}
			}
			return this.endTarget;
		}

		public void SetEndTarget(GameObject target)
		{
			this.endTarget = target;
		}
	}
}
