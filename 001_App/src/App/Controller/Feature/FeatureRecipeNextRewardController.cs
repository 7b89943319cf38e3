/*
 * Shows the next reward for one recipe quest. OnLoad requests it by the row's quest_id, then
 * updates the reward image and publishes the item name.
 */
using System.Collections;
using App.Model.Feature.Recipe;
using App.Service;
using App.View.Common;

namespace App.Controller.Feature {
	public class FeatureRecipeNextRewardController : DialogController {
		[UnityEngine.SerializeField]
		protected RewardImageView rewardImage;

		protected FeatureService service = new FeatureService();

		public override IEnumerator OnLoad(ControllerRequest request) {
			isBack = true;

			var quest = request.Get<FeatureRecipeQuestRow>("FeatureQuest");

			yield return StartCoroutine(service.RequestCurrentRecipeReward(quest.quest_id));

			// Looked up by the same quest_id only after the request coroutine has completed.
			FeatureRecipeReward reward = service.currentRewardDict[quest.quest_id];

			rewardImage.UpdateView(reward.GetReward(), true);

			Dispatcher.Set("ItemName", reward.name);
			Dispatcher.Notify();
		}
	}
}
