/*
 * Holds today's login bonus day, navigator avatar and per-day rewards, or only an image for a
 * start-dash bonus.
 */
using System.Collections.Generic;

namespace App.Model.Users
{
	/// <summary>
	/// ログインボーナス。通常は日ごとの報酬、スタートダッシュは画像だけ
	/// </summary>
	public class LoginBonus : ModelBase
	{
		public int login_index;			// 今日が何日目か（1から）
		public CharacterAvatar avatar;	// ナビキャラ
		public string login_image;		// スタートダッシュの画像
		public Dictionary<string, List<LoginBonusReward>> login_reward;	// 日（"1"〜）→ その日の報酬

		public bool IsStartDashBonus
		{
			get { return !string.IsNullOrEmpty(login_image); }
		}

		// 明日が何日目か（最終日の次は1日目）
		public int NextLoginIndex
		{
			get
			{
				int days = login_reward == null ? 0 : login_reward.Count;
				// Wraps after the last day: with 7 days, day 7 gives 1 and day 3 gives 4. With no
				// reward days it simply adds 1.
				return days == 0 ? login_index + 1 : login_index % days + 1;
			}
		}
	}
}
