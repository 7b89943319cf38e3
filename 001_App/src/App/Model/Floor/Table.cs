/*
 * Models one floor table as received from the server, with status strings that the Is- checks
 * compare exactly. The expand and upgrade checks compare the signed-in user's level against the
 * unlock terms. The sales math caps each sale at three units. Replace copies server fields onto an
 * existing instance while keeping its local timers. The two check-time fields let the device
 * measure how many seconds an expand or upgrade has been running.
 */
using System;
using App.Model.Common;
using App.Model.Master;

namespace App.Model.Floor
{
    /// <summary>
    /// フロア画面やレスポンス全部で使われるテーブルのマスターデータ
    /// </summary>
	public class Table : ModelBase
	{
		public const string TABLE_STATUS_LOCK      = "lock";      //未解放
		public const string TABLE_STATUS_FREE      = "free";      //料理無し
		public const string TABLE_STATUS_SERVE     = "serve";     //料理配膳
		public const string TABLE_STATUS_ADDING    = "adding";    //拡張中
		public const string TABLE_STATUS_UPGRADING = "upgrading"; //レベルアップ中

		public int           table_id;
		public int           level;
		public int           max_level;
		public string        status;
		public int           food_id;
		public int           rank;
		public int           price;
		public int           profit = 0;
		public bool          is_gold;
		public int           num;
		public int           damage;
		public int           rating;
		public int           feature_rating;
		public bool          can_expand;
		public int           time_for_upgrade;
		public int           time_for_expand;
		public DateTime      upgrade_start_date;
		public DateTime      ins_date;
        public Unlock        unlock;

		/// <summary>
		/// あると時間経過による追加で端末側で時間が狂っても正確な値が取れる
		/// </summary>
		public int           upgrade_remain_time = 0;
		public int           expand_remain_time = 0;

		public int           consume_num = 0;
		public float         consume_stamina = 0;

		public int           category = -1;
		public int           ep = 0;
		public bool          is_bonus_food = false;

		/// <summary>
		/// テーブルのバックグラウンド遷移時の現在表示秒時刻
		/// </summary>
		public float m_ExpandLastCheckTime   = 0;
		public float m_UpgradeLastCheckTime  = 0;

        /// <summary>
        /// とりあえず空か調べる
        /// </summary>
        public bool IsEmpty()
        {
			// A null or empty status counts as empty; none of the named statuses do.
			return string.IsNullOrEmpty (status);
        }

        public bool IsFree()
        {
			return status == TABLE_STATUS_FREE;
        }

        public bool IsServe()
        {
			return status == TABLE_STATUS_SERVE;
        }

        public bool IsAdding()
        {
			return status == TABLE_STATUS_ADDING;
        }

        public bool IsUpgrading()
        {
            return status == TABLE_STATUS_UPGRADING;
        }

        /// <summary>
        /// テーブルを拡張可能かどうか
        /// </summary>
		public bool isCanExpand()
        {
			// A null unlock means there are no further terms, so expansion is refused before the
			// user is looked up.
			if(unlock == null) {
				return false;
			}
		    // Reads the signed-in user from Global.UserService. Equal levels pass: user level 10
		    // against unlock level 10 returns true.
		    User user = Global.UserService.OwnUser;
		    if (user.level >= unlock.level)
            {
				return true;
		    }
		    return false;
		}

        /// <summary>
        /// テーブルをレベルアップ可能かどうか
        /// </summary>
		public bool isCanUpgrade()
		{
			// 解放アンロックタームがnullなら、最大レベルということ

			if(unlock == null) {
				return false;
			}
			// Non-positive levels and levels at or above max_level are refused; for example, level
			// 5 with max_level 5 returns false.
			if (level <= 0) {
				return false;
			}

			if (level >= max_level) {
				return false;
			}
			
			User user = Global.UserService.OwnUser;
			
			// MEMO: 解放条件を満たしつつかつ条件文も登録されていればOK
			if(user.level >= unlock.level) {
				return true;
			}

			return false;
		}
		
		public float GetBaseMp()
		{
            return 1;
		}

        /// <summary>
        /// The base is 1, so this equals GetSalesNum: num 7 gives 3, and num 2 gives 2.
        /// </summary>
        public int GetMp()
        {
			// テーブルの売上回数分はテーブルに依存
			return (int)GetBaseMp() * GetSalesNum ();
        }

		public int GetPeco ()
		{
			// Multiplies per-unit profit by the units in one sale: profit 40 with num 7 gives 120.
			return this.profit * GetSalesNum ();
		}

		public int GetExp ()
		{
			return 10;
		}

		public void DecreaseNum ()
		{
			// Removes one sale's worth of units, so repeated calls take num 7 to 4, then 1, then
			// 0. From a non-negative start, num never drops below zero.
			this.num -= GetSalesNum ();
		}

		/// <summary>
		/// 売上可能数
		/// マスターの値に依存
		/// </summary>
		/// <returns></returns>
		public int GetSalesNum ()
		{
			// Caps one sale at three units: num 7 gives 3, num 3 gives 3 (3 - 3 is not below
			// zero), num 2 gives 2, and num 0 gives 0.
			int oneSaleNum = 3;
			return (this.num - oneSaleNum < 0 ? 
			        this.num : 
			        oneSaleNum); // X個以下なら0個が店返ってくるので修正処理
		}

		/// <summary>
		/// 解放条件更新処理
		/// </summary>
		protected void UpdateUnlock() 
		{
			// 次の解放条件
			UnlockTerms master = Global.MasterService.tableLevelTree.NextTerms(level);
			// 解放条件が必要なくなったらnullにすることで必要ということを更新しておく
			if(master == null) {
				// A null master means there is no next term. Setting unlock to null makes
				// isCanExpand and isCanUpgrade return false.
				unlock = null;
				return;
			}

			// Copies the next terms into the existing unlock object, so unlock must already be
			// non-null when this runs.
			this.unlock.peco  = master.peco;
			this.unlock.level = master.unlock_level;
			this.unlock.time  = master.unlock_time;
		}

		/// <summary>
		/// 置き換え
		/// </summary>
		/// <param name="replaceModel"></param>
		public Table Replace (Table replaceModel)
		{
			// Copies the server-sent fields onto this instance and returns it for chaining. Fields
			// not listed here, such as table_id, max_level, damage, the remain times and the check
			// times, keep their current values.
			this.status = replaceModel.status;
			this.level  = replaceModel.level;
			this.food_id= replaceModel.food_id;
			this.ins_date= replaceModel.ins_date;
			this.time_for_expand= replaceModel.time_for_expand;
			this.time_for_upgrade= replaceModel.time_for_upgrade;
			this.num  = replaceModel.num;
			this.price = replaceModel.price;
			this.rating = replaceModel.rating;
			this.rank = replaceModel.rank;
			this.profit = replaceModel.profit;
			this.is_gold = replaceModel.is_gold;
			this.unlock = replaceModel.unlock;
			this.ep = replaceModel.ep;
			this.is_bonus_food = replaceModel.is_bonus_food;
			this.category = replaceModel.category;

			return this;
		}

		/// <summary>
		/// テーブル拡張/アップグレード状態の経過秒数を取得
		/// </summary>
		public int GetExpendTimeSub() {
			return GetSubTime (m_ExpandLastCheckTime);
		}
		public int GetUpgrageTimeSub() {
			return GetSubTime (m_UpgradeLastCheckTime);
		}
		/// <summary>
		/// Returns the whole seconds elapsed since checkTime on Unity's realtime clock. An unset
		/// time (0 or less) or a future time gives 0; now 125.7 with check 100.2 gives 25.
		/// </summary>
		public int GetSubTime(float checkTime) {
			float now = UnityEngine.Time.realtimeSinceStartup;
			if (checkTime <= 0 || checkTime >= now)
				return 0;
			float sub = now - checkTime;
			return (int)sub;
		}
		/// <summary>
		/// 現在のテーブル状態の起動秒時刻を設定
		/// </summary>
		public void SetCurrentStateCheckTime(float t) {
			// Only the timer that matches the current status is stamped. A table in any other
			// status keeps both timers unchanged.
			if (IsAdding ()) {
				m_ExpandLastCheckTime = t;
			} else if (IsUpgrading ()) { 
				m_UpgradeLastCheckTime = t;
			}
		}
	}
}
