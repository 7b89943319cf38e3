/*
 * List row for a recipe quest. It shows the category icon, the tab name, and EP against the target
 * with the amount left to the next level. Once the quest is completed, it shows the final EP and
 * disables the reward button. Button clicks pass the quest to the controller.
 */
using App.View.Common;
using App.Model.Feature.Recipe;
using App.Model.Feature;

namespace App.View.Feature.Recipe
{
	public class RecipeQuestView : ListViewBase, IListView
	{
        [UnityEngine.SerializeField]
        private UISprite icon;
        [UnityEngine.SerializeField]
        private TextView title;
        [UnityEngine.SerializeField]
        private TextView ep;
        [UnityEngine.SerializeField]
        private TextView target_ep;
        [UnityEngine.SerializeField]
        private TextView endEp;
        [UnityEngine.SerializeField]  // 次のレベルアップを表示する'あと'の部分
        private TextView levelup_ep;
        [UnityEngine.SerializeField]
        protected ButtonManagerView nextRewardButton;

        private FeatureRecipeQuestRow recipeQuest;

        public override void UpdateWidget(Model.ModelBase model)
		{
            base.UpdateWidget(model);
            recipeQuest = model as FeatureRecipeQuestRow;

            // The sprite name is the prefix plus the category string of a temporary Food model.
            icon.spriteName = string.Format("event_icon_contest_{0}", new Model.Food() { 
                category = recipeQuest.category 
            }.CategoryStr);

            // タイトル
            title.text = recipeQuest.tab_name;

            if (!recipeQuest.IsCompleted())
            {
                nextRewardButton.Enable();  // ボタンを活性化する
                // EP 
                var _ep = Get("IsTeaser") == null || (bool)Get("IsTeaser") == false ? recipeQuest.ep.ToString() : "-";
                ep.text = string.Format("{0}", _ep);

                // 目標EP
                target_ep.text = string.Format("/{0}", recipeQuest.target_ep);

                // レベルアップ
                int _levelup_ep = 0;
                // Example: target 500 and EP 120 leave 380; in a teaser the full target is shown
                // instead.
                if (_ep == "-")
                {
                    _levelup_ep = recipeQuest.target_ep;
                }
                else
                {
                    _levelup_ep = recipeQuest.target_ep - int.Parse(_ep);
                }
                levelup_ep.text = _levelup_ep.ToString();

                ep.gameObject.SetActive(true);
                target_ep.gameObject.SetActive(true);
                endEp.gameObject.SetActive(false);
            }
            else
            {
                nextRewardButton.Disable();  // ボタンを非活性化する
                // 最大レベル達成
                // EP
                levelup_ep.text = "--";

                // 最大EP
                endEp.text = recipeQuest.ep.ToString();

                // Completed quests hide the EP/target pair and show the final EP in its place.
                ep.gameObject.SetActive(false);
                target_ep.gameObject.SetActive(false);
                endEp.gameObject.SetActive(true);
            }
        }

        private void OnButtonClick()
        {
            // Uses SendMessage, so the handler is found by name on the controller's GameObject.
            this.GetController().SendMessage("OnButtonAction", recipeQuest);
        }

        private void OnRewardButtonClick()
        {
            this.GetController().SendMessage("OnRewardButtonAction", recipeQuest);
        }
    }
}
