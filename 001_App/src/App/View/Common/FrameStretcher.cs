/*
 * Sets this object's UIWidget height to minScaleY plus margins plus the heights of the listed
 * widgets that are present and active. It runs every frame, in the editor too.
 */
using UnityEngine;

namespace App.View.Common
{
	[ExecuteInEditMode]
	public class FrameStretcher : MonoBehaviour
	{
		public UIWidget[] widgets;
		public int margin;
		public int minScaleY;

		/// <summary>
		/// Counts one margin per listed widget plus one, even for null or inactive ones, e.g. three
		/// widgets with margin 10 give 40.
		/// </summary>
		private int marginY { get { return margin * (widgets.Length + 1); } }

		private bool isResize = false;

		void Update()
		{
			if (!isResize) {
				isResize = true;
				Resize();
				isResize = false;
			}
		}

		public void Resize()
		{
			var scaleY = marginY + minScaleY;
			for (int i = 0; i < widgets.Length; i++) {
				var widget = widgets[i];
				if (widget == null) continue;
				if (!widget.gameObject.activeInHierarchy) continue;

				scaleY += widget.height;
			}

			gameObject.GetComponent<UIWidget>().height = scaleY;
		}
	}
}
