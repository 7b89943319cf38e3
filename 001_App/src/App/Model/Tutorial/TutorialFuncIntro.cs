/*
 * Plain data holder for one tutorial feature introduction: id, title, comment text and image URL.
 */
namespace App.Model.Tutorial {
	/**
	 * チュートリアル機能紹介
	 */
	public class TutorialFuncIntro : ModelBase {
	
		public int id;
		public string title;
		public string comment;
		public string image_url;

		public TutorialFuncIntro() : base() {
		}
	}
}
