/*
 * Holds the server's result for a feature event: a visitor, a message, a type and a url, plus a
 * titled base reward and titled achievement rewards read from snake_case JSON keys.
 */
namespace App.Model.Floor.Events
{
	public class FeatureResult : ModelBase
	{
        // 所有画面共通暫定型
        public FloorVisitor visitor;
		public string msg;
        public string type;
        public string url;

		[JsonFx.JsonName ("base_reward")]
		public App.Model.Common.Reward   baseReward;
		[JsonFx.JsonName ("base_reward_title")]
		public string       baseRewardTitle;
		[JsonFx.JsonName ("achieve_rewards")]
		public App.Model.Common.Reward[] achieveRewards;
		[JsonFx.JsonName ("achieve_reward_title")]
		public string       achieveRewardTitle;
	}
}
