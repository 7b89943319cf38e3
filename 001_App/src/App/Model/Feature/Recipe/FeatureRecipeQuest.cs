/*
 * Holds rows of feature recipe quest lines and derives display values from each row's EP counts.
 * remaintEp is the EP still needed, floored at zero. epProgress is the fraction of the current
 * stage between before_target_ep and target_ep, clamped to 0–1. A target_ep of zero marks the line
 * as completed.
 */
using System.Collections.Generic;

namespace App.Model.Feature.Recipe
{
    public class FeatureRecipeQuest : ModelBase
    {


        public List<FeatureRecipeQuestRow> list;

    }

    public class FeatureRecipeQuestRow : ModelBase
    {
        /// <summary>
        /// Any EP at or above this value displays as "999999999+".
        /// </summary>
        private const int MAX_DISPLAY_EP = 999999999;

        /// <summary>
        /// 期間ID
        /// </summary>
        public int feature_id;

        /// <summary>
        /// QuestLineID
        /// </summary>
        public int quest_id;

        /// <summary>
        /// カテゴリ
        /// </summary>
        public int category;

        /// <summary>
        /// タブ名
        /// </summary>
        public string tab_name;

        /// <summary>
        /// タイトル
        /// </summary>
        public string title;

        /// <summary>
        /// 要求EP
        /// </summary>
        public int ep;

        /// <summary>
        /// 今回の要求EP
        /// </summary>
        public int target_ep;

        /// <summary>
        /// 前回の要求EP
        /// </summary>
        public int before_target_ep;

        /// <summary>
        /// 残りEp
        /// </summary>
        public int remaintEp
        {
            get
            {
                // For example, target 500 and ep 320 give 180; ep 600 gives 0 instead of a
                // negative number.
                var ep = this.target_ep - this.ep;
                return ep <= 0 ? 0 : ep;
            }
        }

        /// <summary>
        /// EpProgress
        /// </summary>
        public float epProgress
        {
            get
            {
                // A completed line, marked by a target_ep of zero, reports full progress.
                if (target_ep == 0)
                {
                    return 1f;
                }

                // For example, before 200, target 500 and ep 350 give 150 / 300, which is 0.5; EP
                // below the stage start counts as 0.
                var ep = this.ep - this.before_target_ep;
                if (ep < 0)
                {
                    ep = 0;
                }

                var maxEp = this.target_ep - this.before_target_ep;
                if (maxEp < 0)
                {
                    maxEp = 0;
                }

                var result = 0f;

                result = (float) ep / maxEp;

                return UnityEngine.Mathf.Clamp01(result);
            }
        }

        /// <summary>
        /// 表示用EP
        /// </summary>
        public string displayEp
        {
            get { return this.ep >= MAX_DISPLAY_EP ? string.Format("{0}+", MAX_DISPLAY_EP) : ep.ToString(); }
        }

        /// <summary>
        /// 完クリしたか
        /// </summary>
        public bool IsCompleted()
        {
            return this.target_ep == 0;
        }
    }
}
