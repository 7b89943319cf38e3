/*
 * Reports the diamonds needed and missing; isShortDiamond is true only for a positive
 * shortDiamond.
 */
namespace App.Model.ShortPeco {
	public class ShortPecoCheck : ModelBase {
		public int needDiamond;
		public int shortDiamond;

		public bool isShortDiamond() {
			return (shortDiamond > 0);
		}
	}
}
