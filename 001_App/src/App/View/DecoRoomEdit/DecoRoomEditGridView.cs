/*
 * Switches the room editor's placement grid between three states: all hidden, floor only, or both
 * walls without the floor.
 */
#region

using App.View.Common;
using UnityEngine;

#endregion

namespace App.View.DecoRoomEdit
{
	public class DecoRoomEditGridView : ViewBase {
		public GameObject gridsFloor;

		public GameObject gridsWallLeft;

		public GameObject gridsWallRight;

		public void Hide() {
			gridsFloor.SetActive(false);
			gridsWallLeft.SetActive(false);
			gridsWallRight.SetActive(false);
		}
		public void ShowFloor()
		{
			gridsFloor.SetActive(true);
			gridsWallLeft.SetActive(false);
			gridsWallRight.SetActive(false);
		}

		public void ShowWall() {
			gridsFloor.SetActive(false);
			gridsWallLeft.SetActive(true);
			gridsWallRight.SetActive(true);
		}
	}
}
