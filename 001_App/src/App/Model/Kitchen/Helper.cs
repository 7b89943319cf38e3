using App.Model;
using App.Model.Floor;

namespace App.Model.Kitchen
{
	/// <summary>
	/// 応援者のMasterDTO
	/// </summary>
	public class Helper : ModelBase
	{
		/// <summary>
		/// 応援者ユーザID
		/// </summary>
		public int uid;

		/// <summary>
		/// 応援者ニックネーム
		/// </summary>
		public string nickname;

		/// <summary>
		/// 応援により加算された評価
		/// </summary>
		/// <value>
		/// 評価値と模様の評価値加算後の値
		/// </value>
		public int rating;

		/// <summary>
		/// 応援により加算された模様の評価
		/// </summary>
		/// <value>
		/// 応援者が付けた模様の評価値
		/// </value>
		public int feature_rating;

		/// <summary>
		/// 応援者頭像URL
		/// </summary>
		public string thumb_url;

		public int Rating {
			get {
				// Same split as HelpRating: the pattern part is removed and the result floored at
				// 0, e.g. 5 - 8 gives 0.
				int updateValue = rating - feature_rating;
				return ( updateValue < 0 ) ? 0 : updateValue;
			}
		}

		public int FeatureRating {
			get {
				return feature_rating;
			}
		}
	}
}
