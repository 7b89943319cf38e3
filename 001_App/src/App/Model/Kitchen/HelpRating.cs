using App.Model;
using App.Model.Floor;

namespace App.Model.Kitchen
{
	/// <summary>
	/// 料理完成時に、他人に振る舞いを受けた情報
	/// </summary>
	public class HelpRating : ModelBase
	{
		/// <summary>
		/// コンロのID
		/// </summary>
		public int stove_id;

		/// <summary>
		/// この料理に対する評価
		/// </summary>
		public int rating;

		/// <summary>
		/// このコロにかけられた模様の評価
		/// </summary>
		public int feature_rating;

		/// <summary>
		/// Stoveの上記の評価値
		/// </summary>
		public int Rating {
			get {
				// rating includes the pattern score, so this takes it out and floors at 0, e.g. 7
				// - 3 gives 4.
				int updateValue = rating - feature_rating;
				return ( updateValue < 0 ) ? 0 : updateValue;
			}
		}

		/// <summary>
		/// 上記のコンロにかけられた模様の評価
		/// </summary>
		public int FeatureRating {
			get {
				return feature_rating;
			}
		}
	}
}
