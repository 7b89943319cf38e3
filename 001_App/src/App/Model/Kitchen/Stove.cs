/*
 * Holds one kitchen stove's state as a string status (empty, adding, free, cooking, finish,
 * upgrading), along with its cooking, upgrade and expansion timers, and moves it between these
 * states. The Begin methods merge in a stove object with the same stove_id, copying fields only
 * when the incoming state matches what is expected. The Finish methods advance the state locally.
 * Status changes go through the Status property, which pushes the stove to the own user and raises
 * OnFinishCooking on finish. Elapsed time for each timer is counted from realtimeSinceStartup
 * stamps through GetSubTime.
 */
using System;
using UnityEngine;
using App.Model.Common;
using App.Model;
using App.Model.Master;

namespace App.Model.Kitchen
{
    public class Stove : ModelBase
    {
        const string STATUS_EMPTY = "empty";
        const string STATUS_ADDING = "adding";
        const string STATUS_FREE = "free";
        const string STATUS_COOKING = "cooking";
        const string STATUS_FINISH = "finish";
        const string STATUS_UPGRADING = "upgrading";
        
        public int stove_id;
        public int level;
        public string status;
        public string after_upgrade_status;
        public int food_id;
        public int cook_time;
        public int num;
        public int rating;
        public int confirmed_rating;
        public int feature_rating;
        public int confirmed_feature_rating;
        public int time_for_expand;
        public int time_for_upgrade;
        public int cooking_remain_time;
        public int upgrade_remain_time;
        public int expand_remain_time;
        public Food master;
        public bool can_help;
        public App.Model.Common.Unlock unlock;
        
        /// <summary>
        /// Stamps from Time.realtimeSinceStartup; a value of 0 means no stamp has been taken, and
        /// GetSubTime then reports no elapsed time.
        /// </summary>
        public float m_CookingLastCheckTime = 0;
        public float m_ExpandLastCheckTime = 0;
        public float m_UpgradeLastCheckTime = 0;
        
        public static event Action<Stove> OnFinishCooking;

        public String Status
        {
            get
            {
                return status;
            }
            // Each assignment calls UpdateStove, even when the value is unchanged. Setting finish
            // twice raises OnFinishCooking twice. Writing the status field directly skips both
            // steps.
            set
            {
                status = value;
                Global.UserService.OwnUser.UpdateStove(this);
                if (IsFinish())
                {
                    if (OnFinishCooking != null)
                        OnFinishCooking(this);
                }
            }
        }

        public bool IsEmpty()
        {
            return Status == STATUS_EMPTY;
        }

        public bool IsAdding()
        {
            return Status == STATUS_ADDING;
        }

        public bool IsFree()
        {
            return Status == STATUS_FREE;
        }

        public bool IsCooking()
        {
            return Status == STATUS_COOKING;
        }

        public bool IsFinish()
        {
            return Status == STATUS_FINISH;
        }

        public bool IsUpgrading()
        {
            return Status == STATUS_UPGRADING;
        }

        public void HasHelped()
        {
            this.can_help = false;
        }

        public void Free()
        {
            this.Status = STATUS_FREE;
        }

        /// <summary>
        /// Applies only when both objects carry the same stove_id and the incoming one is adding.
        /// The expansion clock then restarts from now.
        /// </summary>
        public void BeginAdd(Stove stove)
        {
            if (this.stove_id != stove.stove_id)
            {
                return;
            }
            if (stove.IsAdding())
            {
                this.Status = stove.status;
                this.expand_remain_time = stove.expand_remain_time;
                this.m_ExpandLastCheckTime = Time.realtimeSinceStartup;
            }
        }

        public void BeginUpgrade(Stove stove)
        {
            if (this.stove_id != stove.stove_id)
            {
                return;
            }
            if (stove.IsUpgrading())
            {
                // Saves the pre-upgrade status before the Status assignment below overwrites it.
                // FinishUpgrade restores it from here when no stove is passed in.
                this.after_upgrade_status = this.status;

                if(IsCooking())
                {
                   // A stove that was cooking gets its cooking stamp reset to now, so later
                   // elapsed-time readings start from the upgrade.
                   this.m_CookingLastCheckTime = Time.realtimeSinceStartup;
                }
                
                this.Status = stove.status;
                this.upgrade_remain_time = stove.upgrade_remain_time;
                this.m_UpgradeLastCheckTime = Time.realtimeSinceStartup;
            }
        }

        //いま free で アッチは Cooking なら
        //考えられるのは 「調理中」「追加中」「アップグレード中」ということでしょうが いま以外は 状態が変わっているので ここより前のとこで変わっているはず
        public void BeginCooking(Stove stove)
        {
            if (this.stove_id != stove.stove_id)
            {
                return;
            }
            // Copies the full cooking snapshot only on a local free to incoming cooking change.
            // Any other pair is ignored.
            if (this.IsFree() && stove.IsCooking())
            {
                this.Status = stove.status;
                this.food_id = stove.food_id;
                this.cook_time = stove.cook_time;
                this.num = stove.num;
                this.rating = stove.rating;
                this.confirmed_rating = stove.confirmed_rating;
                this.feature_rating = stove.feature_rating;
                this.confirmed_feature_rating = stove.confirmed_feature_rating;
                this.cooking_remain_time = stove.cooking_remain_time;
                this.upgrade_remain_time = stove.upgrade_remain_time;
                this.expand_remain_time = stove.expand_remain_time;
                this.master = stove.master;
                this.m_CookingLastCheckTime = Time.realtimeSinceStartup;
            }
        }

        public void FinishAdd()
        {
            // Sets the level before UpdateUnlock so the unlock terms are looked up for level 2.
            // Free then pushes the stove through the Status setter.
            this.level = 1;
            this.UpdateUnlock();
            this.Free();
        }

        public void FinishCooking(Stove stove = null)
        {
            // Assigning finish through Status raises OnFinishCooking.
            this.Status = STATUS_FINISH;
        }

        public void FinishUpgrade(Stove stove)
        {
            // Returns without changing the level when there is neither a stove to adopt nor a
            // saved pre-upgrade status.
            if(stove == null && string.IsNullOrEmpty(this.after_upgrade_status))
            {
                return;
            }

            this.level++;
            this.UpdateUnlock();

            if (stove != null)
            {
                //調理中の時はアップグレードの時間分調理時間を長くしているので、調理完了までには、
                //終わって下がってくる
                this.Status = stove.status;
                this.cooking_remain_time = stove.cooking_remain_time;
            }
            //DBで成功のままだと。LOAD時に不正なデータが見えて、不正な挙動になるので
            else if(this.after_upgrade_status != null)
            {
                //調理中の時はアップグレードの時間分調理時間を長くしているので、調理完了までには、
                //終わって下がってくる
                this.Status = this.after_upgrade_status;
                this.after_upgrade_status = null;
                // Adds the upgrade time onto the remaining cooking time. For example, cooking 300
                // plus upgrade 120 gives 420.
                this.cooking_remain_time += this.upgrade_remain_time;
            }
        }

        public void FinishServe()
        {
            this.food_id = 0;
            this.master = null;
            this.Free();
        }

        protected void UpdateUnlock()
        {
            // NextTerms looks up the record for level + 1. A null result means there is no further
            // level, so unlock is cleared. Otherwise the values are copied into the existing
            // unlock object, which must not be null.
            UnlockTerms terms = Global.MasterService.stoveLevelTree.NextTerms(this.level);
            if (terms == null)
            {
                this.unlock = null;
                return;
            }

            this.unlock.peco = terms.peco;
            this.unlock.level = terms.unlock_level;
            this.unlock.time = terms.unlock_time;
        }

        public int GetCookTimeSub()
        {
            return GetSubTime(this.m_CookingLastCheckTime);
        }

        public int GetExpendTimeSub()
        {
            return GetSubTime(this.m_ExpandLastCheckTime);
        }

        public int GetUpgrageTimeSub()
        {
            return GetSubTime(this.m_UpgradeLastCheckTime);
        }

        /// <summary>
        /// Returns whole seconds since checkTime, truncated. For example, a stamp at 100.0 read at
        /// 112.7 gives 12. A zero, negative or not-yet-reached stamp gives 0.
        /// </summary>
        public int GetSubTime(float checkTime)
        {
            float now = Time.realtimeSinceStartup;

            //DBなどで__前回取得値=0初期化なら差分なしにする 起動直後は差分あってほしくない
            if ( checkTime <= 0 || checkTime >= now)
                return 0;

            float dif = now-checkTime;
            return (int)dif;
        }

        //割り込みに対応して current が割り込みの場合 cooking か upgarding にsetしないとだめ
        public void SetCurrentStateCheckTime(float t)
        {
            // The order of checks decides which clock is reset: adding takes priority, then
            // upgrading. The cooking stamp is set only when the model is flagged as changed.
            if(IsAdding())
            {
                this.m_ExpandLastCheckTime = t;
            }
            else if(IsUpgrading())
            {
                this.m_UpgradeLastCheckTime = t;
            }
            //増改以外ならcookingか任意の変化で考えます
            else if(IsChanged())
            {
                this.m_CookingLastCheckTime = t;
            }
        }
    }
}
