/*
 * Play runs the experience variant of the header curve animation through PlayExp.
 */
using UnityEngine;

namespace App.View.Common
{
	public class GainChefExp : HeaderCurveAnimationManager
	{
		public override void Play()
		{
			this.PlayExp();
		}
	}
}
