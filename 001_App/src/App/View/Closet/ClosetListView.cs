/*
 * Paginator that, after the base drag-finished handling, also calls onFinished when it is set.
 */
using UnityEngine;
using App.Util;
using App.View.Common.Bind;
using App.View.Common;

namespace App.View.Closet
{
    public class ClosetListView : BindPaginatorView
	{
		protected override void OnDragFinishedEvent()
		{
			base.OnDragFinishedEvent();
			if( onFinished != null )
			{
				onFinished();
			}
		}
	}
}
