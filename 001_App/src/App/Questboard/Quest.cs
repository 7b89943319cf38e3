using App.Model;
using App.Model.Common;

namespace App.Questboard
{
	/// <summary>
	/// クエストボードのクエスト1つ
	/// </summary>
	public class Quest : ModelBase
	{
		public int id;
		public string title;
		public int count;			// いまの数
		public int target_num;		// 目標の数
		public bool isClear;		// 達成済み（ごほうびを受け取れる）
		public Reward reward;
		public Navigation navigation;

		/// <summary>
		/// クエストを進めるための案内と飛び先
		/// </summary>
		public class Navigation
		{
			public string title;
			public string type;		// ボタンの文言キー（"Sale" は target も付ける）
			public string target;
			public string path;
			public string action;
		}
	}
}
