/*
 * Sets this object's UISprite sprite name to the string form of the bound value; a null value
 * leaves the sprite unchanged.
 */
using UnityEngine;
using App.Model;
using App.View.Common.Bind;
using App.View.Common;

namespace App.View.Common.Bind
{
	[RequireComponent (typeof(UISprite))]
	public class BindSpriteView : BindSingleView
	{
		public override void UpdateView ()
		{
			object val = GetByPath (BindPath);
			if (val != null) {
				UISprite sprite = this.GetComponent<UISprite>();
				sprite.spriteName = val.ToString();
			}
		}
	}
}
