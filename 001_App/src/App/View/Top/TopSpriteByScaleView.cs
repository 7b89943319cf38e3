/*
 * On each UpdateView, sets the top screen texture to the Resources image at Images/top3 with a
 * size of 640×1136, and unloads that texture asset when the view is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App.View.Top
{
	public class TopSpriteByScaleView : ViewBase
	{
		[SerializeField] protected UIRoot uiRoot_;
		[SerializeField] protected UITexture tex;

		protected Dictionary<int, string> spriteNameDict = new Dictionary<int, string>();

		public override void UpdateView()
		{
			tex.mainTexture = Resources.Load<Texture>("Images/top3");
			tex.width = 640;
			tex.height = 1136;

		}

		public override void OnDestroy()
		{
			base.OnDestroy();

			Resources.UnloadAsset(tex.mainTexture);
			tex.mainTexture = null;
		}
	}

}
