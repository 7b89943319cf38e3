/*
 * Status view for a cooking stove. It shows the dish count, the confirmed star ratings, a
 * countdown and the recipe thumbnail. The timer end or a time-shortening result becomes finished
 * cooking on the model, and the controller is told with OnCookCompleted. A click opens time
 * shortening, and a long press opens the level-up popup, which switches the stove to upgrading.
 */
using System.Collections;
using UnityEngine;
using App.Controller;
using App.Controller.Kitchen;
using App.Model;
using App.View.Common;
using App.View.Common.Bind;

namespace App.View.Kitchen
{
    public class StoveStatusCooking : StoveStatusBase
    {
        [SerializeField]
        protected BadgeView badge;

        [SerializeField]
        protected BindZippedTextureView _textureView;

        /// <summary>
        /// There is no yield before the end, so all drawing happens during the StartCoroutine call
        /// in Draw.
        /// </summary>
        public IEnumerator DrawSync()
        {
            badge.LabelString = stove.num.ToString();

            stars.currentRating = stove.confirmed_rating;
            stars.currentFeatureRating = stove.confirmed_feature_rating;
            stars.Draw();

            int _cookingTimeSub = stove.GetCookTimeSub();
            // The total is cook_time, and the remaining time is cooking_remain_time minus
            // GetCookTimeSub().
            StartTimer( stove.cook_time, stove.cooking_remain_time - _cookingTimeSub );

            _textureView.UpdateView( "Recipe_Thumb_256", stove.food_id.ToString() );

            yield break;
        }

        public override void Draw()
        {
            StartCoroutine(DrawSync());
        }

        protected override void ClickEvent()
        {
            if(kitchenController.CanShotTime())
                LoadTimeShortPopup();
        }

        protected override void DelayEvent()
        {
            if(kitchenController.CanStoveLevelUp())
                LoadUnlockPopup();
        }

        protected override void OnUnlockCompleted(ModelBase model)
        {
            // Stores the running timer's remaining time into the model before BeginUpgrade takes
            // the upgraded stove.
            stove.cooking_remain_time = timer.Timer().remainTime;
            Model.Kitchen.Stove stoveFromModel = model as Model.Kitchen.Stove;
            stove.BeginUpgrade(stoveFromModel);
        }

        protected override void OnTimeShortCompleted(ModelBase model)
        {
            Model.Kitchen.Stove stoveFromModel = model as Model.Kitchen.Stove;
            // The time-short result carries a stove from the controller, whereas timer expiry
            // calls FinishCooking without one.
            stove.FinishCooking(stoveFromModel);
            GetController().SendMessage("OnCookCompleted");
        }

        protected override void OnTimerCompleted()
        {
            stove.FinishCooking();
            GetController().SendMessage("OnCookCompleted");
        }
    }
}
