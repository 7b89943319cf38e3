/*
 * Play only waits waitSecond seconds and PlayReverse ends at once, so inside a ChainMock this
 * works as a pause of configurable length.
 */
using System.Collections.Generic;
using System.Collections;
using App.Controller;
using App.Model;
using App.View.Floor;
using Sy.Util;
using App.View.Common.Bind;
using UnityEngine;

namespace App.View.Tutorial.Floor
{
	public class LevelupMock : MockAnimation
	{
		[SerializeField]
		private GameObject			balloon;
		[SerializeField]
		private AvatarViewBase		avatar;
		[SerializeField]
		private float				waitSecond;

		public override System.Collections.IEnumerator	Play()
		{
			yield return new WaitForSeconds(waitSecond);
		}

		public override System.Collections.IEnumerator	PlayReverse()
		{
			yield break;
		}
	}
}
