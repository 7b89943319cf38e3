/*
 * Runs each configured animation in list order and waits for each one to finish before starting
 * the next. PlayReverse also walks the list front to back, calling PlayReverse on each entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App.View.Tutorial
{
	public class ChainMock : MockAnimation
	{
		[SerializeField]
		private List<MockAnimation>	mockList;

		public override System.Collections.IEnumerator	Play()
		{
			foreach (MockAnimation mock in mockList)
			{
				yield return StartCoroutine(mock.Play());
			}
		}

		public override System.Collections.IEnumerator	PlayReverse()
		{
			foreach (MockAnimation mock in mockList)
			{
				yield return StartCoroutine(mock.PlayReverse());
			}
		}
	}
}
