/*
 * Unlock terms per level. NextTerms returns the entry for the level after the one given, or null
 * when there is none.
 */
using System.Collections.Generic;

using App.Model;

namespace App.Model.Master
{
    public class LevelTree : ModelBase
    {
        public List<UnlockTerms> list;

        public UnlockTerms NextTerms(int level)
        {
            level = level + 1;
            return this.list.Find((terms)=>
            {
                return terms.level == level;
            });
        }
    }

    public class UnlockTerms
    {
        public int level;
        public int peco;
        public int unlock_level;
        public int unlock_time;
    }
}
