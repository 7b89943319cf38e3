/*
 * Describes one invite reward and turns its numeric reward_type into a CommonValue type name.
 */
using App.Util;

namespace App.Model.Campaign
{
	/// <summary>
	/// 招待人数（step）に達するともらえる報酬
	/// </summary>
	public class InviteReward : ModelBase
	{
		public int step;
		public int reward_type;
		public int reward_id;
		public int reward_num;

		// reward_type の番号 → 報酬の種類名（Common.Reward の type）
		public string GetRewardTypeName()
		{
			// Example: 3 returns CommonValue.TYPE_DIAMOND, while 0 or any value above 8 returns an
			// empty string.
			switch (reward_type)
			{
				case 1: return CommonValue.TYPE_PECO;
				case 2: return CommonValue.TYPE_EXP;
				case 3: return CommonValue.TYPE_DIAMOND;
				case 4: return CommonValue.TYPE_AVATAR;
				case 5: return CommonValue.TYPE_INTERIOR;
				case 6: return CommonValue.TYPE_RECIPE;
				case 7: return CommonValue.TYPE_FOOD;
				case 8: return CommonValue.TYPE_CONSUME;
				default: return string.Empty;
			}
		}
	}
}
