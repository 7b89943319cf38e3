namespace App.Model.Floor.Events
{
    /// <summary>
    /// A time-limited raid appearance. The JSON keys are mapped to the field names through
    /// JsonName.
    /// </summary>
    public class FeatureRaidAppear : ModelBase
    {
        /// <summary>
        /// 来客
        /// </summary>
        public FloorRaidVisitor visitor;

        /// <summary>
        /// 防衛ID
        /// </summary>
        [JsonFx.JsonName("raid_id")]
        public int raidID;

        /// <summary>
        /// 防衛タイトル
        /// </summary>
        [JsonFx.JsonName("raid_title")]
        public string raidTitle;

        /// <summary>
        /// ゲーム制限時間
        /// </summary>
        [JsonFx.JsonName("time_limit")]
        public int timelimit;
    }
}
