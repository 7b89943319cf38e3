/*
 * Chef level table keyed by cumulative experience. ChefTree finds the level a total reaches and
 * caches the last current and next record looked up. ChefTreeRecord turns a total into progress
 * within its level by asking the global chef tree for the next record.
 */
using System.Collections.Generic;

using Sollevik;
using App.Model;

namespace App.Model.Master
{
    public class ChefTree : ModelBase
    {
        public List<ChefTreeRecord> list;
        private ChefTreeRecord current;
        private ChefTreeRecord next;
        

        public int GetLevelByExp(int totalExp)
        {
            // Takes the last record whose exp is at most the total, which assumes the list is
            // ordered by ascending exp. For example, with thresholds 0, 100 and 250, a total of
            // 180 gives the level whose threshold is 100.
            return this.list.FindLast((data)=>
                {
                    return data.exp <= totalExp;
                }
            ).level;
        }

        public ChefTreeRecord GetCurrent(int level)
        {
            if (this.current == null || this.current.level != level)
            {
                this.current = GetTree(level);
            }
            return this.current;
        }

        public ChefTreeRecord GetNext(int level)
        {
            // Searches again only when the cached record is for a different level. A missing next
            // level leaves the cache null, so the search repeats on each call.
            if (this.next == null || this.next.level != level+1)
            {
                this.next = GetTree(level + 1);
            }
            return this.next;
        }

        public ChefTreeRecord GetTree(int level)
        {
            return this.list.Find((data) =>
            {
                return data.level == level;
            });
        }
    }

    public class ChefTreeRecord
    {
        public int level;
        public int exp;
        public int max_stamina;
        public int max_friend_num;
        private bool isMaxLevel = false;

        public int CurrentExp(int totalExp)
        {
            int result = totalExp - this.exp;
            if (result >= 0)
            {
                // NextExp runs before isMaxLevel is read, because that call is what sets the flag.
                int nextExp = this.NextExp();
                // At the top level, the result is the full span, so the progress shows as
                // complete. A total below this level's threshold gives 0.
                return this.isMaxLevel == true ? nextExp : result;
            }
            return 0;
        }

        public int NextExp()
        {
            ChefTreeRecord record = Global.MasterService.chefTree.GetNext(this.level);
            if (record != null)
            {
                return record.exp - this.exp;
            }

            // Past the last level, there is no next record, so the gap from the previous level to
            // this one is used instead.
            this.isMaxLevel = true;
            ChefTreeRecord second = Global.MasterService.chefTree.GetTree(this.level - 1);
            return this.exp - second.exp;
        }
    }
}
