namespace  App.Model.Floor
{
    using App.Model.Floor.Events;
    using JsonFx;

    /// <summary>
    /// Events for one floor update, as sent by the server. Fields without JsonName use their JSON
    /// keys as field names.
    /// </summary>
    public class BaseFloorEvents : ModelBase
    {
		/// <summary>
		/// 来客数0
		/// </summary>
		public Events.StaminaOut no_stamina;
		
		/// <summary>
		/// 料理数0
		/// </summary>
		public Events.FoodOut no_foods;

        /// <summary>
        /// レベルアップ
        /// </summary>
        public Events.LevelUp level_up;

        /// <summary>
        /// 来客満足度
        /// </summary>
        public Events.VisitorSatisfaction visitor_satis;

        /// <summary>
        /// 来客リクエスト
        /// </summary>
        public Events.VisitorRequest visitor_request;

        /// <summary>
        /// 調味料
        /// </summary>
        public Events.Condiment condiment;

        /// <summary>
        /// ルーレット
        /// </summary>
        public Events.Roulette roulette;

        /// <summary>
        /// レシピ限定
        /// </summary>
        public Events.FeatureRecipe feature_recipe;

        #region フィーチャーイベント

        /// <summary>
        /// 来客メッセージ
        /// </summary>
        [JsonName("visitor_msg")]
        public Events.VisitorMsg visitorMsg;

        /// <summary>
        /// 防衛ゲーム出現
        /// </summary>
        [JsonName("raid_appear")]
        public Events.RaidAppear raidAppear;

        /// <summary>
        /// 防衛ゲーム結果
        /// </summary>
        [JsonName("raid_result")]
        public Events.RaidResult raidResult;

        /// <summary>
        /// 防衛ゲームタイムアウト
        /// </summary>
        [JsonName("raid_timeover")]
        public Events.RaidTimeover raidTimeover;

        /// <summary>
        /// 汎用結果
        /// </summary>
        [JsonName("feature_result")]
        public Events.FeatureResult featureResult;

        /// <summary>
        /// 期間限定防衛ゲーム出現
        /// </summary>
        [JsonName("feature_raid_appear")]
        public Events.FeatureRaidAppear featureRaidAppear;

        /// <summary>
        /// 期間限定防衛ゲームサスペンド
        /// </summary>
        [JsonName("feature_raid_suspend")]
        public Events.FeatureRaidSuspend featureRaidSuspend;

        /// <summary>
        /// 期間限定城パネルサスペンド
        /// </summary>
        [JsonName("feature_team_suspend")]
        public Events.FeatureTeamSuspend featureTeamSuspend;

        #endregion
    }
}
