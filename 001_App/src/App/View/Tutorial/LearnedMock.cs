/*
 * Play first uses DropRand to create a GainChefExp with this object and exp, starts it, and waits
 * frame by frame until its completion callback sets the flag. Only after that does the base dialog
 * Play run.
 */
using UnityEngine;
using System.Collections;
using App.View.Common;
using App.Model;
using Sy;
using Sy.Util;
using App.View.Navi;

namespace App.View.Tutorial
{
	public class LearnedMock : DialogMock
	{
		[SerializeField] private GainChefExp gainChefExp;
		[SerializeField] private int exp = 5;
		
		public override IEnumerator Play()
		{
			yield return StartCoroutine(DropRoutine());
			yield return StartCoroutine(base.Play());
		}
		
		private IEnumerator DropRoutine()
		{
			var component = gainChefExp.DropRand<GainChefExp>(gameObject, exp);

			bool complete = false;
			
			component.Play(() => complete = true);

			while(!complete) yield return 0;
		
		}
	}
}
