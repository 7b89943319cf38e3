/*
 * Sets NGUI widget depths from a configured list: Play writes each forwardDepth and PlayReverse
 * each reverseDepth, and both skip negative values. When isReturnToOrig is set, Awake first
 * records each widget's current depth as its reverseDepth, so reversing restores the starting
 * order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App.View.Tutorial
{
	public class AdjustDepthMock : MockAnimation
	{
		[SerializeField]
		private List<DepthObject>	objects;
		[SerializeField]
		private bool				isReturnToOrig;

		private void	Awake()
		{
			if (objects == null || !isReturnToOrig)
			{
				return;
			}
			foreach (DepthObject obj in objects)
			{
				obj.reverseDepth = obj.widget.depth;
			}
		}

		public override System.Collections.IEnumerator	Play()
		{
			if (objects == null)
			{
				yield break;
			}
			foreach (DepthObject obj in objects)
			{
				if (obj.forwardDepth < 0)
				{
					continue;
				}
				obj.widget.depth = obj.forwardDepth;
			}
		}

		public override System.Collections.IEnumerator	PlayReverse()
		{
			if (objects == null)
			{
				yield break;
			}
			foreach (DepthObject obj in objects)
			{
				if (obj.reverseDepth < 0)
				{
					continue;
				}
				obj.widget.depth = obj.reverseDepth;
			}
		}

		[System.Serializable]
		protected class DepthObject
		{
			public UIWidget	widget;
			/// <summary>
			/// A negative value, such as the -1 default, makes that direction leave this widget's
			/// depth unchanged.
			/// </summary>
			public int		forwardDepth	= -1;
			public int		reverseDepth	= -1;
		}
	}
}
