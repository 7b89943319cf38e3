/*
 * Describes a level-up as a before snapshot and an after snapshot of the same four numbers. Each
 * Is-property compares one cap across the two snapshots, so both must be non-null before any
 * property is read.
 */
using UnityEngine;
namespace App.Model.Floor.Events
{
	public class LevelUp : ModelBase
	{
		public LevelUpParamater before;
		public LevelUpParamater after;

        /// <summary>
        /// スタミナ数が上がったか
        /// </summary>
        public bool IsUpStamina
        {
			// True only on a strict increase: 30 to 35 gives true, and 30 to 30 gives false.
			get {return after.max_stamina > before.max_stamina;}
        }

        /// <summary>
        /// フレンド数が上がったか？
        /// </summary>
        public bool IsUpFriendNum
        {
            get { return after.max_friend_num > before.max_friend_num; }
        }

        /// <summary>
        /// テーブル数が上がったか
        /// </summary>
        public bool IsUpTableNum
        {
            get { return after.max_table_num > before.max_table_num; }
        }
	}

	public class LevelUpParamater : ModelBase
	{
		public int level;
		public int max_stamina;
		public int max_friend_num;
		public int max_table_num;
	}
}
