/*
 * Fills one gacha list row: UpdateWidget keeps the model, reads it as a GachaDetail, and copies
 * its title and thumbnail URL into the label and the web image.
 */
using UnityEngine;
using App.Model.Gacha;
using App.Model;
using Sy.Util;
using App.View.Common;

namespace App.View.Tutorial.Gacha
{
	public class GachaItemView : ListViewBase, IListView
	{
		[SerializeField] protected UILabel title;
		[SerializeField] protected WebImageView thumbnail;
		private	GachaDetail gachaDetail;
		
		public override void UpdateWidget( ModelBase model )
		{
			this.model = model;
			gachaDetail = model as GachaDetail;
			title.text = gachaDetail.title;
			thumbnail.ImageUrl = gachaDetail.thumbnailImage;
		}
	}
}
