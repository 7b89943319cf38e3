/*
 * Shows one gacha result: a thumbnail, a localized type label, the name and the rarity badges. The
 * caller passes the collection in directly rather than through a binding. The content-type checks
 * pick the image folder and the label, and the rarity flags switch the badge objects on or off.
 */
using System;

using UnityEngine;

using App.View.Common.Bind;

namespace App.View.Gacha
{
	using App.Model.Gacha;

	public class GachaResultItemView : ViewBase
	{
		[SerializeField]
		public BindZippedTextureView Image;
		[SerializeField]
		public App.View.Common.TextView Type;
		[SerializeField]
		public App.View.Common.TextView Name;

		[SerializeField]
		public GameObject RarityImages;
		[SerializeField]
		public GameObject Rare;
		[SerializeField]
		public GameObject SRare;
		[SerializeField]
		public GameObject SSRare;

		private GachaCollection content;

		public void UpdateView(GachaCollection content){
			this.content = content;

			// Each type check is a separate if, so when several match, the last one wins; when
			// none match, the image and type label keep their earlier values.
			if (content.isAvatar ()) {
				Image.UpdateView ("Avatar_Thumb_512", content.contentId.ToString());
				// The label is the localized type name wrapped in angle brackets.
				Type.text = string.Format ("<"+Localization.instance.Get("Avatar")+">");
			}
			if (content.isInterior ()) {
				Image.UpdateView ("Interior_Thumb_512", content.contentId.ToString());
				Type.text = string.Format ("<"+Localization.instance.Get("Interior")+">");
			}
			if (content.isRecipe ()) {
				Image.UpdateView ("Recipe_Thumb_512", content.contentId.ToString());
				Type.text = string.Format ("<"+Localization.instance.Get("Recipe")+">");
			}
			if (content.isFood ()) {
				// Food reuses the recipe thumbnail folder.
				Image.UpdateView ("Recipe_Thumb_512", content.contentId.ToString());
				Type.text = string.Format ("<"+Localization.instance.Get("Food")+">");
			}
			
			Name.text = content.name;

			// The RarityImages parent is shown only for rare or higher; each tier badge then shows
			// only for its own flag.
			RarityImages.gameObject.SetActive (this.content.isRareAbove ());
			Rare.gameObject.SetActive (this.content.isRare ());
			SRare.gameObject.SetActive (this.content.isSuper ());
			SSRare.gameObject.SetActive (this.content.isSsuper ());
		}
	}
}
