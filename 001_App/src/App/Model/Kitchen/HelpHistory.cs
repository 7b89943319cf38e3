using System.Collections.Generic;

using App.Model;
using App.Model.Floor;

namespace App.Model.Kitchen
{
	/// <summary>
	/// ヘルプを取得した際のレスポンスDTO
	/// </summary>
	public class HelpHistory : ModelBase
	{
		/// <summary>
		/// 取得したリストの全件数
		/// </summary>
		public int total;

		/// <summary>
		/// 見つかった者
		/// </summary>
		public List<Helper> helpers;

		/// <summary>
		/// コンロごとの応援レスポンス
		/// </summary>
		public List<HelpRating> help_ratings;
	}
}
