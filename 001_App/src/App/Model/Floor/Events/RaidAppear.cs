using UnityEngine;

namespace App.Model.Floor.Events
{
	/// <summary>
	/// 持続系エンジョイイベント
	/// ヘルプ、危険人物
	/// </summary>
	public class RaidAppear : ModelBase
	{
        // raid共通暫定型
        public FloorRaidVisitor visitor;

        /// <summary>
        /// Rewards attached to the raid when it appears.
        /// </summary>
        public App.Model.Common.Reward[] rewards;

        /// <summary>
        /// レイド出現時の演出フラグ
        /// </summary>
		[JsonFx.JsonName ("appear_msg")]
		public string appearMsg;

        /// <summary>
        /// レイド失敗メッセージ
        /// </summary>
		[JsonFx.JsonName ("lose_msg")]
		public string loseMsg;
		/// <summary>
		/// time_limit and clear_count are mapped from snake_case JSON keys.
		/// </summary>
		[JsonFx.JsonName ("time_limit")]
		public int timelimit;

		[JsonFx.JsonName ("clear_count")]
		public int clearCount;

		/// <summary>
		/// Client-side state that no JsonName maps. It starts false on each new instance and only
		/// SetShown changes it.
		/// </summary>
		protected bool isShown = false;

		/// <summary>
		/// 既に撃破イベントフラグを見たか
		/// </summary>
		public bool IsShown { get { return isShown; } }

		/// <summary>
		/// 撃破イベントフラグを見た事を登録
		/// </summary>
		public void SetShown()
		{
			// This is one-way: nothing in the class resets it to false.
			isShown = true;
		}
	}
}
