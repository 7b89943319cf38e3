/*
 * Play waits delay seconds when delay is positive, then triggers Levelup on the tutorial main
 * header navigation instance. PlayReverse does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using App.Model;
using App.View.Common;
using App.View.Navi;


namespace App.View.Tutorial
{
	public class HeaderLevelupMock : MockAnimation
	{
		[SerializeField] private float delay;
		
		public override IEnumerator Play()
		{
			if (delay > 0f) yield return new WaitForSeconds(delay);
			HeaderNavi.GetInstance<TutorialMainHeaderNavi>().Levelup();
		}
		
		public override IEnumerator PlayReverse()
		{
			yield break;
		}
	}
}
