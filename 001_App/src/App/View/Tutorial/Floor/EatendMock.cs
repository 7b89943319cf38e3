/*
 * After a one-second wait, Play plays a visitor animation and takes 4 from the shown table's num.
 * It then refreshes the table widget and status view, shows the balloon if it is hidden and waits
 * another second. PlayReverse hides the whole table container.
 */
using System.Collections;
using App.Controller;
using App.Model;
using App.Model.Floor;
using App.View.Common.Bind;
using App.View.Floor;
using Sy.Util;
using UnityEngine;

namespace App.View.Tutorial.Floor
{
	public class EatendMock : MockAnimation
	{
		[SerializeField]
		protected AvatarViewBase	visitor;
		[SerializeField]
		protected TableContainerView	tableContainer;
		[SerializeField]
		protected GameObject		Balloon;
		[SerializeField]
		public ControllerBase		controller;

		public override System.Collections.IEnumerator	Play()
		{
			yield return new WaitForSeconds(1f);

			visitor.PlayOneShot(AvatarAnimation.FROLIC);
			Table table = tableContainer.Table;
			// The clamp keeps num at zero or above: 3 becomes -1 and is then set to 0.
			table.num -= 4;
			if (table.num <= 0)
			{
				table.num = 0;
			}
			tableContainer.UpdateWidget(table);

			TableStatusBaseView statusView = tableContainer.status as TableStatusBaseView;
			statusView.TryTableSoldout();

			if (Balloon != null && !Balloon.activeSelf)
				Balloon.SetActive(true);

			yield return new WaitForSeconds(1f);
		}

		public override System.Collections.IEnumerator	PlayReverse()
		{
			tableContainer.gameObject.SetActive(false);
			yield break;
		}
	}
}
