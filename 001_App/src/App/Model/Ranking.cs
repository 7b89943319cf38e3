/*
 * Plain data for one ranking row: rank, user, score, thumbnail, whether a friend request is
 * possible, and the recorded time.
 */
using System;

namespace App.Model
{
	/// <summary>
	/// ランキングの1行
	/// </summary>
	public class Ranking : ModelBase
	{
		public int rank;
		public int uid;
		public string nickname;
		public int level;
		public int score;
		public string thumb_url;
		public bool can_request;		// フレンド申請できるか
		public DateTime datetime;		// 記録した日時
	}
}
