/*
 * Holds a list entry view's index and the ListView it belongs to.
 */
using UnityEngine;

namespace App.View.Common
{
	public class ListItemView : ViewBase
	{
		public int index;
		public ListView listView { get;set; }
	}
}//end namespace
