/*
 * Plays the header curve animation toward the end target set by SetEndTarget, and on completion
 * calls onFinished and hides effectTarget.
 */
using UnityEngine;

namespace App.View.Common
{
	public class GainDamage : HeaderCurveAnimationManager
	{
		[HideInInspector]
		public int damage;

		private GameObject endTarget = null;
		protected bool IsInit = false;

		public override void Play()
		{
			// Until SetEndTarget has supplied a target, the effect object is hidden before the
			// move, though the curve still plays.
			if(endTarget == null || !IsInit) effectTarget.SetActive (false);
			curve.EndTarget = endTarget;

			this.Play(new BezierCurveMoveBase.OnCompleteAction((BezierCurveMoveBase obj, int id) => {
				if (onFinished != null) onFinished();
				effectTarget.SetActive (false);
			}));
		}

		public void SetEndTarget(GameObject obj)
		{
			this.endTarget = obj;
			IsInit = true;
		}
	}
}
