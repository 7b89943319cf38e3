/*
 * Shows a banner row's web image from its URL and passes the banner to BannerController on click.
 * The model must be a banner, because the cast result is used unchecked.
 */
using UnityEngine;

using App.Model;
using App.Controller;
using App.Controller.My;
using App.View.Common;

namespace App.View.My {
	public class BannerView : ListViewBase, IListView {
		[SerializeField] private WebImageView image;
		private Model.Myrstn.Banner banner;

		public override void UpdateWidget(ModelBase model) {
			base.UpdateWidget(model);

			banner = model as Model.Myrstn.Banner;

			image.ImageUrl = banner.image_url;
		}

		private void OnClick() {
			GetController<BannerController>().Transition(banner);
		}
	}
}
