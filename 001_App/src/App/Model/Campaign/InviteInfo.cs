/*
 * Holds invite campaign data: an image, the number of people invited so far, the reward steps and
 * a title and body for each channel.
 */
using System.Collections.Generic;

namespace App.Model.Campaign
{
	/// <summary>
	/// 友達招待キャンペーンの情報
	/// </summary>
	public class InviteInfo : ModelBase
	{
		public string image_url;
		public int invited_num;				// 招待した人数
		public List<InviteReward> rewards;	// 人数ごとの報酬
		public Message twitter;
		public Message line;
		public Message mail;

		// SNS・メールで送る文面
		public class Message
		{
			public string title;
			public string body;
		}
	}
}
