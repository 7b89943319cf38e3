/*
 * Adds quest-line position flags to a Reward to decide whether the next step unlocks.
 */
using App.Service.AssetBundle;

namespace App.Model.Feature
{
    public class FeatureReward : Common.Reward
    {
        public bool is_last_for_step;
        public bool is_last_for_quest;

        /// <summary>
        /// 次のQuestLineのアンロックが必要か
        /// </summary>
        public bool IsUnlockNextStep()
        {
            // True only for the last reward of a step that is not also the last of the quest.
            return is_last_for_step && !is_last_for_quest;
        }
    }
}
