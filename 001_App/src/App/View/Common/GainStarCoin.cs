/*
 * Plays the header curve animation toward the star-coin header mark selected by the serialized
 * type string, then calls onFinished and hides effectTarget.
 */
using UnityEngine;
using App.View.StarCoin;

namespace App.View.Common
{
	public class GainStarCoin : HeaderCurveAnimationManager
	{
		[SerializeField]
		private string type;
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
			// The mark is fetched once and cached; while the lookup returns null it is repeated on
			// each Play.
			if (endTarget == null) {
				endTarget = StarCoinHeaderView.GetHeaderComponent().GetMarkByType(type);
			}
			return endTarget;
		}
	}
}
