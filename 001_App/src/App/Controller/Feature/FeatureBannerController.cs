/*
 * Fills the feature banner carousel from a list assigned through BannerList; FeatureDialog sets
 * that list just before activating this object.
 */
using System.Collections;
using System.Collections.Generic;
using App.Model.Myrstn;
using App.Service;

namespace App.Controller.Feature {
	public class FeatureBannerController : App.Controller.My.BannerController {
		//================================================================================
		// プロパティ.
		//================================================================================

		protected List<Banner> bannerList;
		public List<Banner> BannerList { set { bannerList = value; } }

		//================================================================================
		// コルーチン.
		//================================================================================

		public override IEnumerator OnLoad(ControllerRequest request) {
			bool hasBanner = bannerList != null && bannerList.Count > 0;

			// A null or empty list hides the carousel and returns before anything is sent to the
			// dispatcher.
			carousel.gameObject.SetActive(hasBanner);

			if (!hasBanner) {
				yield break;
			}

			dispatcher.Set("BannerList", bannerList);
			dispatcher.Set("BannerCount", bannerList.Count);
			dispatcher.Notify();
		}
	}
}
