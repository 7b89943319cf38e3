/*
 * Shows one recipe reward in a dialog. Once the base load finishes, the reward from the request is
 * drawn in the image view and its name is bound for display.
 */
namespace App.Controller.Feature
{
    using App.Model.Feature.Recipe;
    using App.Service;
    using System.Collections;
    using UnityEngine;

    public class FeatureRecipeOtherRewardDialogController : DialogController
    {
        [SerializeField]
        protected RewardImageView rewardImage;

        protected FeatureService service = new FeatureService();

        public override IEnumerator OnLoad(ControllerRequest request)
        {
            isBack = true;
            FeatureRecipeReward reward = request.Get<FeatureRecipeReward>("FeatureRecipeReward");
            yield return StartCoroutine(base.OnLoad(request));
            rewardImage.UpdateView(reward.GetReward(), true);
            Dispatcher.Set("ItemName", reward.name);
            Dispatcher.Notify();
        }
    }
}
