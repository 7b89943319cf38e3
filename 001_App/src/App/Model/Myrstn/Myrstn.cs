using System.Collections.Generic;
using App.Model.Feature;
using App.Model.Users;

namespace App.Model.Myrstn
{
	/// <summary>
	/// マイレストラン画面の情報
	/// </summary>
	public class Myrstn : ModelBase
	{
		public int num_info;				// 未読のお知らせ数
		public int num_present;				// プレゼント数
		public int num_unread_bbs;			// 未読の掲示板数
		public bool has_help;				// お手伝いがあるか
		public bool show_banner;
		public Visitor visitor;				// 来ている友達（いなければ null）
		public Startdash startdash;			// スタートダッシュ（なければ null）
		public LoginBonus login_bonus;		// ログインボーナス（なければ null）
		public List<FeatureBase> feature_list;
		public ThanksLetter.Status thanksletter_status;
	}
}
