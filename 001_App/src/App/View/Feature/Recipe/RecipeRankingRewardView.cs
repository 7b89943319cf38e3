/*
 * List row for a ranking reward: shows the name with its count and unit, and the reward image from
 * a Reward model built out of the row's id, count and type.
 */
using App.Model.Feature.Recipe;
using App.View.Common;
using App.Model.Common;

namespace App.View.Feature.Recipe
{
	public class RecipeRankingRewardView : ListViewBase, IListView
	{
        [UnityEngine.SerializeField]
        private RewardImageView icon;
        [UnityEngine.SerializeField]
        private TextView title;
        [UnityEngine.SerializeField]
        private TextView message;

        private const string LOCALIZE_KEY_COMMON_LABEL_UNIT = "Common_Label_Unit";

        private FeatureRecipeReward recipeReward;

        public override void UpdateWidget(Model.ModelBase model)
        {
            base.UpdateWidget(model);
            // Title example: name "Cake" and num 3 give "Cake   3" followed by the localized unit.
            recipeReward = model as FeatureRecipeReward;

            // 名称
            title.text = recipeReward.name + "   " + recipeReward.num + Localization.Localize(LOCALIZE_KEY_COMMON_LABEL_UNIT);

            // 個数と画像
            var reward = new Reward()
            {
                id      = recipeReward.id,
                num     = recipeReward.num,
                type    = recipeReward.type,
            };

            icon.UpdateView(reward, false);
        }



    }
}
