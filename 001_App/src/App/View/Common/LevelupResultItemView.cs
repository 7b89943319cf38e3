/*
 * Shows one entry in a list of level-up unlocks. UpdateWidget reads the UnlockedInfo model and
 * sets the label. It then either loads a zipped texture from an asset bundle, or hides the loading
 * icon and activates one icon object for the kind of unlock. Awake starts the entry with the image
 * views and most icons hidden.
 */
using UnityEngine;
using App.Model;
using App.View.Common.Bind;
using App.Util;

namespace App.View.Common
{
	public class LevelupResultItemView : ListViewBase
	{

		[SerializeField]
		WebImageView webImage;
		[SerializeField]
		BindZippedTextureView texture;
		[SerializeField]
		GameObject stove;
		[SerializeField]
		GameObject table;
		[SerializeField]
		GameObject stamina;
		[SerializeField]
		GameObject friend;
		[SerializeField]
		GameObject recommend;
		[SerializeField]
		GameObject shop;
		[SerializeField]
		GameObject icebox;
		[SerializeField]
		UILabel info;

		UnlockedInfo unlockedInfo;

		public override void Awake ()
		{
			base.Awake ();
			webImage._onWebImageLoaded = new WebImageView.WebImageLoaded(WebImageLoaded);
			webImage.gameObject.SetActive(false);
			texture.gameObject.SetActive(false);
			stove.SetActive(false);
			table.SetActive(false);
			recommend.SetActive(false);
			friend.SetActive(false);
			stamina.SetActive(false);
		}

		public override void UpdateWidget (ModelBase model)
		{
			base.UpdateWidget (model);

			// The model must be an UnlockedInfo; any other type gives null, and the next line then
			// throws.
			unlockedInfo = model as UnlockedInfo;
			info.text = unlockedInfo.info_label;
			if (unlockedInfo.IsTexture ()) {
				texture.gameObject.SetActive(true);

				texture.UpdateView(
						unlockedInfo.GetAssetBundlePath(),
						Image.GetImageNameByUrl(unlockedInfo.image_url, null)
					);


			} else {
				HideLoadingIcon();

				// The kinds are checked in this order, so only the first match's icon is turned
				// on; if none matches, no icon is activated.
				if (unlockedInfo.IsStove ()) {
					stove.SetActive (true);
				} else if (unlockedInfo.IsTable ()) {
					table.SetActive (true);
				} else if (unlockedInfo.IsRecommend ()) {
					recommend.SetActive (true);
				} else if (unlockedInfo.IsFriend ()) {
					friend.SetActive (true);
				} else if (unlockedInfo.IsStamina ()) {
					stamina.SetActive (true);
				} else if (unlockedInfo.IsItem ()) {
					shop.SetActive (true);
				} else if (unlockedInfo.IsIceBox ()) {
					icebox.SetActive (true);
				}
			}
		}

		void OnClick ()
		{
		}	

		void WebImageLoaded (WebImageView src)
		{
			// For web images, the loading icon stays visible until the image reports that it has
			// loaded.
			HideLoadingIcon();
		}
	}
}
