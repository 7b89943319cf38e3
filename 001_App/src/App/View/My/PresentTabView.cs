/*
 * Enables or disables a group of present tabs together: onButton and every entry in offButtons.
 * EnableTab passes true to onButton and false to each of the offButtons.
 */
using UnityEngine;
using System.Collections.Generic;
using App.View.Common;

namespace App.View.My
{
	public class PresentTabView : ViewBase
	{
		[SerializeField]
		protected TabButton onButton = null;

		[SerializeField]
		protected List<TabButton> offButtons = null;


		public void DisableTab()
		{
			onButton.DisableTab();

			foreach(var button in offButtons) {
				button.DisableTab();
			}
		}

		public void EnableTab()
		{
			onButton.EnableTab(true);

			foreach(var button in offButtons) {
				button.EnableTab(false);
			}
		}
	}
}
