/*
 * Holds a bonus food entry for a feature period, deserialized through JsonFx names, with a table
 * that maps levels to effect ranks. GetEffectRank returns the rank for an exact level match, or
 * else the rank of the last row reached before a row with a higher level appears.
 */
using System;
using System.Collections.Generic;

namespace App.Model.Feature
{
    public class FeatureBonusFood : ModelBase
    {
        #region Entity

        public class EffectRank
        {
            public int level;
            public int rank;
        }

        #endregion

        #region Property

        [JsonFx.JsonName("feature_type")]
        public FeatureType featureType;

        [JsonFx.JsonName("feature_id")]
        public int featureId;

        [JsonFx.JsonName("food_id")]
        public int foodId;

        [JsonFx.JsonName("rank")]
        public int rank;

        [JsonFx.JsonName("bonus_sub_id")]
        public int bonusSubId;

        [JsonFx.JsonName("description")]
        public string description;

        [JsonFx.JsonName("open_date")]
        public DateTime openDate;

        [JsonFx.JsonName("close_date")]
        public DateTime closeDate;

        [JsonFx.JsonName("effect_rank")]
        public List<EffectRank> effectRank;

        #endregion


        public int GetEffectRank(int level)
        {
            // An exact level match wins before the scan below runs.
            var item = effectRank.Find(x => { return x.level == level; });
            if (item != null)
            {
                return item.rank;
            }

            var idx = 0;
            var findIndex = 0;
            // For example, with rows for levels 1, 5 and 10, level 7 stops at the level-10 row
            // with idx 1, giving level 5's rank. Level 0 stops at once, giving the first row's
            // rank.
            foreach (var erank in effectRank)
            {
                if (erank.level > level)
                {
                    break;
                }

                idx = findIndex;
                findIndex++;
            }

            return effectRank[idx].rank;
        }
    }
}
