/*
 * Calls Repop on the TableAnimation of the container's first child and takes consume_num from the
 * table's num, then refreshes the widget and shows the balloon after waitSeconds. PlayReverse does
 * nothing.
 */
using System.Collections;
using App.Controller;
using App.Model;
using App.Model.Floor;
using App.View.Floor;
using UnityEngine;

namespace App.View.Tutorial.Floor
{
	public class RepopMock : MockAnimation
	{
		[SerializeField]
		protected TableContainerView	tableContainer;
		[SerializeField]
		protected GameObject		Balloon;
		[SerializeField]
		protected float				waitSeconds	= 3f;

		public override System.Collections.IEnumerator	Play()
		{
			TableAnimation anime = tableContainer.transform.GetChild(0).GetComponent<TableAnimation>();
			Table table = tableContainer.Table;
			anime.Repop();
			table.num -= table.consume_num;

			// For example, num 5 with consume_num 5 reaches 0 and sets status to "free", while num
			// 8 leaves 3 and keeps the status.
			if (table.num <= 0) {
				table.num = 0;
				table.status = "free";
			}

			tableContainer.UpdateWidget(table);

			yield return new WaitForSeconds(waitSeconds);
			Balloon.SetActive(true);
		}

		public override System.Collections.IEnumerator	PlayReverse()
		{
			yield break;
		}
	}
}
