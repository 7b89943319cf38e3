/*
 * Activates the table content object if one is assigned, waits waitSecond seconds and then shows
 * the balloon. PlayReverse does nothing. Balloon must be assigned, because it is used without a
 * null check.
 */
using System.Collections;
using App.Controller;
using App.Model;
using App.Model.Floor;
using UnityEngine;

namespace App.View.Tutorial.Floor
{
	public class NaviSpeakMock : MockAnimation
	{
		[SerializeField]
		protected GameObject	Balloon;
		[SerializeField]
		protected TableContentView tableContainer;
		[SerializeField]
		protected float			waitSecond = 2f;

		public override System.Collections.IEnumerator	Play()
		{
			if (tableContainer != null) {
				if (!tableContainer.gameObject.activeSelf) {
					tableContainer.gameObject.SetActive(true);
				}
			}
			yield return new WaitForSeconds(waitSecond);
			Balloon.SetActive(true);
		}

		public override System.Collections.IEnumerator	PlayReverse()
		{
			yield break;
		}
	}
}
