/*
 * Waits waitSecond seconds and then calls Appear or Disappear on the visitor view, depending on
 * moveType. PlayReverse does nothing, so reversing does not undo the move.
 */
using System.Collections;
using App.Controller;
using App.Model;
using App.Model.Floor;
using App.View.Common.Bind;
using App.View.Floor;
using UnityEngine;

namespace App.View.Tutorial.Floor
{
	public class VisitorMoveMock : MockAnimation
	{
		[SerializeField]
		private	FloorVisitorView	visitor;
		[SerializeField]
		private	MoveType			moveType;
		[SerializeField]
		private	float				waitSecond = 3.5f;

		public override System.Collections.IEnumerator	Play()
		{
			yield return new WaitForSeconds(waitSecond);
			PlayMove();
		}

		/// <summary>
		/// A moveType value outside the two enum members makes this do nothing.
		/// </summary>
		protected void	PlayMove()
		{
			switch (moveType) {
				case MoveType.Appear:
					visitor.Appear();
				break;
				case MoveType.Disappear:
					visitor.Disappear();
				break;
			}
		}

		public override System.Collections.IEnumerator	PlayReverse()
		{
			yield break;
		}

		public enum MoveType
		{
			Appear, Disappear
		}
	}
}
