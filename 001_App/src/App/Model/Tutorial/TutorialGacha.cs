/*
 * Data holder pairing a list of GachaDetail entries with a GachaCollection for the tutorial gacha,
 * with no logic.
 */
namespace App.Model.Tutorial {
	using System.Collections.Generic;
	using App.Model.Gacha;

	/**
	 * チュートリアルガチャ
	 */
	public class TutorialGacha : ModelBase {
		
		public List<GachaDetail> list;
		public GachaCollection collection;

		public TutorialGacha() : base() {
		}
	}
}
