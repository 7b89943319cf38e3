/*
 * Passes the string form of the bound value to the WebImageView on this object as its image URL,
 * then repaints it; null leaves the image unchanged.
 */
using UnityEngine;
using App.Model;
using App.View.Common.Bind;
using App.View.Common;

namespace App.View.Common.Bind
{
	[RequireComponent (typeof(WebImageView))]
	public class BindWebImageView : BindSingleView
	{
		public override void UpdateView ()
		{
			object val = GetByPath (BindPath);
			if (val != null) {
				WebImageView webImage = this.gameObject.GetComponent<WebImageView> ();
				webImage.ImageUrl = val.ToString ();
				webImage.Repaint();
			}
		}
	}
}
