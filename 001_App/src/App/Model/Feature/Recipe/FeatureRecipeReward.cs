/*
 * Describes one reward of a recipe feature as deserialized data, with helpers over its
 * contribution and type fields. IsComplete compares the current contribution ep with required_ep.
 * GetReward copies type, id and image_url into a new Reward. GetContentType and
 * IsDispRewardThumbnail both switch on the same private type-string constants. The step constants
 * 1 to 3 name the main, bonus and ultimate reward tiers.
 */
using App.Model.Common;

namespace App.Model.Feature.Recipe
{
	public class FeatureRecipeReward : ModelBase
    {
        // 報酬タイプ
        private const string CONTENT_TYPE_AVATAR = "avatar"; // アバター
        private const string CONTENT_TYPE_INTERIOR = "interior"; // インテリア
        private const string CONTENT_TYPE_RECIPE = "recipe"; // レシピ
        private const string CONTENT_TYPE_FOOD = "food"; // (料理)
        public enum ContentType
        {
            Avatar, // アバター
            Interior, // インテリア
            Recipe, // レシピ
            Food, // (料理)
            /// <summary>
            /// GetContentType never returns Pecco or Diamond, because it only maps the four type
            /// strings and otherwise returns Undefined.
            /// </summary>
            Pecco, // ペッコポイント
            Diamond, // ダイヤ
            Undefined, // 未定義

        }
        // ステップ
        public const int REWARD_STEP_OMOTE = 1; // オモテ（メイン報酬）
        public const int REWARD_STEP_URA = 2; // ウラ（おまけ報酬）
        public const int REWARD_STEP_ULTIMATE = 3; // 極み（極み報酬）


		public string id; // レシピID&採集アイテムID
		public string type; // ethemeではfood
		public int num; // 個数　estampは1
		public string name; // 名前
		public string image_url; // 画像url
		public int ep; // 現在のレシピ貢献度
		public int required_ep; // 必要なレシピ貢献度
		public bool is_received; // このエピソードを受け取ったかどうかのbool
        public bool is_show; // 画面表示するかどうか
        public int quest_id; // 紐づいたクエストid (ペペ達成報酬でパペがつく)
        public int step; // ステップ

        // 完了判定
        public bool IsComplete()
        {
            // Equality counts as done, so ep 100 with required_ep 100 is complete. A required_ep
            // of 0 or less is already complete at ep 0.
            return (ep >= required_ep);
        }

	    // 報酬取得
        public Reward GetReward()
        {
            // Only type, id and image_url are set here; num, name, ep and the other fields are not
            // carried over.
            Reward reward = new Reward();
            reward.type = this.type;
            reward.id = this.id;
            reward.image_url = this.image_url;
            return reward;
        }

        // 報酬タイプ取得
        public ContentType GetContentType()
        {
            // Matching is case-sensitive. A null type matches no case and yields Undefined, as
            // does "Avatar" with a capital letter.
            switch (type)
            {
                case CONTENT_TYPE_AVATAR:
                    return ContentType.Avatar; // アバター
                case CONTENT_TYPE_INTERIOR:
                    return ContentType.Interior; // インテリア
                case CONTENT_TYPE_RECIPE:
                    return ContentType.Recipe; // レシピ
                case CONTENT_TYPE_FOOD:
                    return ContentType.Food; // (料理文言的にはアイテム)
                default:
                    return ContentType.Undefined; // 未定義
            }
        }

        /// <summary>
        /// 報酬一覧でサムネイル表示する報酬か判定
        /// </summary>
        public bool IsDispRewardThumbnail()
        {
            switch (type)
            {
                case CONTENT_TYPE_AVATAR:
                    return true; // アバター
                case CONTENT_TYPE_INTERIOR:
                    return true; // インテリア
                case CONTENT_TYPE_RECIPE:
                    return true; // レシピ
            }
            // The food type and any unknown or null type get no thumbnail.
            return false;
        }
	}
}
