/*
 * Play runs the diamond variant of the header curve animation through PlayDiamond.
 */
using UnityEngine;


namespace App.View.Common
{
	public class GainDiamond : HeaderCurveAnimationManager
	{
		public override void Play()
		{
			this.PlayDiamond();
		}

	}
}
