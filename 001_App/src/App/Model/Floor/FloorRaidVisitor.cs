namespace App.Model.Floor
{
	/// <summary>
	/// フロア画面で使われるレイド用の客のデータ
	/// </summary>
	public class FloorRaidVisitor : BaseFloorVisitor
	{
        /// <summary>
        /// ボスのレイドランク
        /// </summary>
		[JsonFx.JsonName ("raid_rank")]
		public int rank;
        /// <summary>
        /// ボスのレイドレベル
        /// </summary>
		[JsonFx.JsonName ("raid_level")]
		public int level;
        /// <summary>
        /// ボスの二つ名
        /// </summary>
		[JsonFx.JsonName ("press_name")]
		public string     pressName;

        /// <summary>
        /// ボスの撃破回数
        /// </summary>
		[JsonFx.JsonName ("clear_count")]
		public int      clearCount;        
        /// <summary>
        /// ボスのID
        /// </summary>
		[JsonFx.JsonName ("raid_boss_id")]
		public int      raidBossId;        
        /// <summary>
        /// レイドのID
        /// </summary>
		[JsonFx.JsonName ("raid_id")]
		public int      raidId;         

        /// <summary>
        /// 事件消滅残り時間
        /// </summary>
		[JsonFx.JsonName ("raid_remain_time")]
		public int      raidRemainTime;           
	}
}
