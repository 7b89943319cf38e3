/*
 * Rebuilds the history list only when the bound list instance changes, creating one prefab child
 * per entry.
 */
using System.Collections.Generic;

using UnityEngine;

namespace App.View.History
{
	public class HistoriesView : ViewBase
	{	
		public GameObject	historyItemPrefab;
		public string		bindPath;
		public string		messageLabel;
		
		protected List<App.Model.History>	renderdHistory;

		public string format = "{0}{1}";

		public override void UpdateView ()
		{
			List<App.Model.History> historys = Get (bindPath) as List<App.Model.History>;
			// This is a reference comparison, so changes made inside the same list do not trigger
			// a rebuild.
			if (historys == renderdHistory) {
				return;
			}
			
			ClearChild ();
			for (int i = 0; i < historys.Count; i++) {
				NGUITools.AddChild (gameObject, historyItemPrefab);
			}
			GetComponent<UIGrid> ().Reposition ();

			renderdHistory = historys;
		}
	}
}
