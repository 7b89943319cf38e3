/*
 * Play runs the Peco variant of the header curve animation through PlayPeco.
 */
using UnityEngine;


namespace App.View.Common
{
	public class GainPeco : HeaderCurveAnimationManager
	{
		public override void Play()
		{
			this.PlayPeco();
		}

	}
}
