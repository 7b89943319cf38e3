/*
 * Aggregates a user's stoves and tracks which finished foods can still be placed on floor tables.
 * InitStovesFromUserData must run first: it sets the stove list, creates the served-food and
 * checked-table lists, and seeds num_empty_table with the number of free tables. Serve then spends
 * one empty table per new food. Before spending, it adds tables whose upgrade or expansion has run
 * out since their stamp, counting each table only once through check_end_tables. The remaining
 * methods scan the stove list for help, level-up and feature-rating conditions.
 */
using System.Collections.Generic;
using App.Model.Master;
using App.Model.Floor;
using System;
using Sollevik;
using UnityEngine;

namespace App.Model.Kitchen
{
    public class Stoves : ModelBase
    {
        public int total_num;
        public int buy_num;
        public int cook_num;
        public int hitotema_num;
        public int cleanup_num;
        public int serve_num;
        public List<Stove> stove;

        public List<int> served_food_ids;
        public int num_empty_table;
        public List<int> check_end_tables;
        public Floor.Table[] floor_tables=new Floor.Table[0];



        public bool Serve(int food_id)
        {
            // A food already recorded as served succeeds again without using a table.
            if (this.served_food_ids.Contains(food_id))
            {
                return true;
            }

            for (int i = 0; i < this.floor_tables.Length; i++)
            {
                if (!this.floor_tables[i].IsUpgrading() && !this.floor_tables[i].IsAdding())
                {
                    continue;
                }
                // Each table id is added at most once, so a finished upgrade or expansion frees
                // exactly one slot.
                if (this.check_end_tables.Contains(this.floor_tables[i].table_id))
                {
                    continue;
                }

                if (this.floor_tables[i].IsUpgrading())
                {
                    // The comparison is strict. With 30 seconds remaining, 31 elapsed counts the
                    // table and 30 does not.
                    if (this.floor_tables[i].upgrade_remain_time < this.floor_tables[i].GetUpgrageTimeSub())
                    {
                        if (!this.served_food_ids.Contains(food_id))
                        {
                            this.num_empty_table++;
                        }
                        this.check_end_tables.Add(this.floor_tables[i].table_id);
                    }
                }
                else if (this.floor_tables[i].IsAdding())
                {
                    if (this.floor_tables[i].expand_remain_time < this.floor_tables[i].GetExpendTimeSub())
                    {
                        this.num_empty_table++;
                        this.check_end_tables.Add(this.floor_tables[i].table_id);
                    }
                }
            }

            // Uses up one empty slot and records the food, so repeat calls for the same food take
            // the early return above.
            if (this.num_empty_table > 0)
            {
                this.served_food_ids.Add(food_id);
                this.num_empty_table--;
                return true;
            }
            return false;
        }


        public bool CanHelpMore()
        {
            // Returns true if any stove can still be helped. An empty list gives false.
            foreach (Stove stove in this.stove)
            {
                if (stove.can_help)
                {
                    return true;
                }
            }
            return false;
        }

        public bool HasLevelupStove()
        {
            foreach (Stove stove in this.stove)
            {
                // A null unlock means the stove has no next level. Empty, adding and upgrading
                // stoves are skipped as well.
                if (stove.unlock == null)
                {
                    continue;
                }

                if (stove.IsEmpty() || stove.IsAdding() || stove.IsUpgrading())
                {
                    continue;
                }

                if (stove.unlock.CanUnlock())
                {
                    return true;
                }
            }

            return false;
        }

        public bool HasFeatureRating( bool isOther=false)
        {

            foreach (Stove stove in this.stove)
            {
                // With isOther set, only stoves that can still be helped are counted.
                if (isOther && !stove.can_help)
                {
                    continue;
                }

                if (stove.feature_rating > 0)
                {
                    return true;
                }
            }
            return false;
        }

        public void InitStovesFromUserData( User u )
        {
            this.stove = u.stoves;

            int num_free_table = 0;
            this.served_food_ids = new List<int>();
            this.check_end_tables = new List<int>();

            floor_tables = u.tables;

            //テーブル数分ループ
            for (int i = 0; i < u.table_num; i++)
            {
                if (u.tables[i].IsFree())
                {
                    num_free_table++;
                    continue;
                }

                if (u.tables[i].food_id == 0)
                {
                    continue;
                }

                foreach (Stove stove in this.stove)
                {
                    if (!stove.IsFinish())
                    {
                        continue;
                    }

                    // Records a table's food only if some finished stove holds that same food, and
                    // adds each food id once.
                    if (u.tables[i].food_id == stove.food_id && !this.served_food_ids.Contains(stove.food_id))
                    {
                        this.served_food_ids.Add(stove.food_id);
                    }
                }
            }
            this.num_empty_table = num_free_table;
        }
    }
}
