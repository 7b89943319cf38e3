/*
 * One quest row on the floor board: UpdateWidget binds the quest, sets the category icon and snaps
 * the gauge, and AddEpAnimation adds EP to the model and animates the gauge to the new progress.
 */
using System.Collections;
using App.Model.Feature.Recipe;
using UnityEngine;
using App.View.Common;
using App.View.Common.Bind;
using App.View.Animation;

namespace App.View.Feature.Recipe
{
	public class RecipeQuestFloorView : MonoBehaviour
	{
        [SerializeField]
        private UISprite icon;
        [SerializeField]
        private TextView ep;
        [SerializeField]
        private BindScaleViewBase gauge;
        [SerializeField]
        private Animation.BarAnimation barAnimation;

        private string format;
        private bool initialized;

        /// <summary>
        /// Read by the board to filter rows by category.
        /// </summary>
        public FeatureRecipeQuestRow quest { get; private set; }

		// Use this for initialization
		void Start ()
		{
            ep.alpha = 0;
        }

        public void UpdateWidget(Model.ModelBase model)
        {
            quest = model as FeatureRecipeQuestRow;

            // Built only to look up the category's sprite name.
            var food = new Model.Food()
            {
                category = quest.category,
            };

            icon.spriteName = food.CategorySprite;
            // The remaining-EP format is loaded once and then reused.
            if (string.IsNullOrEmpty(format))
            {
                format = Localization.instance.Get("FloorScene_FeatureRecipeQuest_Format_RemainEp");
            }
            // Makes the next draw snap the gauge instead of animating it.
            initialized = false;

            DrawEp();
        }

        public IEnumerator AddEpAnimation(int ep)
        {
            // Changes the shared quest model itself; the coroutine ends in a single step.
            quest.ep += ep;

            DrawEp();
            yield break;
        }

        private void DrawEp()
        {
            if (!quest.IsCompleted())
            {
                // Progress is in percent, so epProgress 0.25 gives 25; a completed quest pins it
                // at 100 and shows displayEp.
                DrawEp(quest.epProgress * 100, string.Format(format, quest.remaintEp));
            }
            else
            {
                DrawEp(100, string.Format("{0}", quest.displayEp));
            }
        }

        private void DrawEp(float progress, string ep)
        {
            if (initialized)
            {
                gauge.UpdateView(progress);
                barAnimation.Play(progress);
            }
            else
            {
                initialized = true;
                gauge.InitScale(progress);
                barAnimation.Initialize(progress);
            }

            this.ep.text = ep;
        }
    }
}
