/*
 * Play only calls TutorialLevelupRoutine on the header controller and ends in the same frame,
 * without waiting for anything that call starts. PlayReverse does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using App.Controller.Tutorial;

namespace App.View.Tutorial
{
	public class UpdateHeaderMock : MockAnimation
	{
		[SerializeField]
		protected TutorialHeaderController		header;

		public override System.Collections.IEnumerator	Play()
		{
			header.TutorialLevelupRoutine();
			yield break;
		}

		public override System.Collections.IEnumerator	PlayReverse()
		{
			yield break;
		}
	}
}
