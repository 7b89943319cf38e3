/*
 * Status view for a stove being added. It runs a countdown to the end of the addition and offers
 * the time-shortening popup on click when the controller allows it. The addition is ended on the
 * model either when the timer runs out or when time is shortened.
 */
using UnityEngine;
using App.Controller;
using App.Controller.Kitchen;
using App.Model;
using App.View.Common;

namespace App.View.Kitchen
{
    public class StoveStatusAdding : StoveStatusBase
    {
        public override void Draw()
        {
            int expendTimeSub = stove.GetExpendTimeSub();
            // The total is time_for_expand × 60, so 5 gives 300. The remainder is
            // expand_remain_time minus GetExpendTimeSub().
            StartTimer(stove.time_for_expand * 60, stove.expand_remain_time - expendTimeSub);
        }

        protected override void ClickEvent()
        {
            if (kitchenController.CanShotTime())
                LoadTimeShortPopup();
        }

        protected override void OnTimeShortCompleted(ModelBase model)
        {
            this.stove.FinishAdd();
        }

        protected override void OnTimerCompleted()
        {
            stove.FinishAdd();
        }
    }
}
