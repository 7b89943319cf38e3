/*
 * After waiting delay seconds, Play starts one DropRand animation per configured entry, using that
 * entry's target and value. It returns without waiting for those animations to finish. PlayReverse
 * does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using App.Model;
using App.View.Common;

namespace App.View.Tutorial
{
	public class HeaderAnimationMock : MockAnimation
	{
		[Serializable]
		protected class HeaderAnimationObject
		{
			public GameObject dropTarget;
			public HeaderCurveAnimationManager headerAnimation;
			/// <summary>
			/// The amount handed to DropRand for this entry.
			/// </summary>
			public int value;
		}
		
		[SerializeField] private List<HeaderAnimationObject> objects;
		[SerializeField] private float delay;

		public override IEnumerator Play()
		{
			yield return new WaitForSeconds(delay);
			
			foreach(var obj in objects)
				StartCoroutine(obj.headerAnimation.DropRand(obj.dropTarget, obj.value).WaitAndPlay());
		}
		
		public override IEnumerator PlayReverse()
		{
			yield break;
		}
	}
}
