/*
 * Holds the outcome of a raid: the visitor, a message, two reward lists and a status string that
 * Status turns into a RaidStatus. The clear time is not read from JSON; it is set through
 * setClearDate, and ProgressTime measures the fight from openDate to that time.
 */
using System;
using UnityEngine;

namespace App.Model.Floor.Events
{
	public class RaidResult : ModelBase
	{
        // raid共通暫定型
        public FloorRaidVisitor visitor;

        public string msg = string.Empty;          

        /// <summary>
        /// 報酬
        /// </summary>
		public RaidResultReward rewards;

        /// <summary>
        /// ステータス
        /// 成功か失敗か
        /// </summary>
		protected string status          = null;


        /// <summary>
        /// ミッション開始時間
        /// </summary>
		[JsonFx.JsonName ("open_date")]       
		public DateTime openDate;

        /// <summary>
        /// ミッション達成時間
        /// </summary>
		protected DateTime clearDate;

		public void setClearDate(DateTime date)
		{
			clearDate = date;
		}

        /// <summary>
        /// 戦闘にかかった時間
        /// </summary>
        public int ProgressTime
        {
			// Gives whole seconds with the fraction truncated: open 10:00:00 and clear 10:02:30.8
			// give 150. Call setClearDate before reading this.
			get {return (int)(clearDate - openDate).TotalSeconds;}
        }

		public App.Model.Raid.RaidStatus Status { get { return App.Model.Raid.Raid.getStatusByString(status); } }
	}

	public class RaidResultReward
	{
		[JsonFx.JsonName("base")]
		public App.Model.Common.Reward[] baseReward;
		[JsonFx.JsonName("defeat")]
		public App.Model.Common.Reward[] defeatReward;
	}
}
