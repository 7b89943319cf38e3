/*
 * Shows a stove under upgrade, with the recipe thumbnail if it holds a known food and the stove
 * image otherwise, plus a countdown. A click opens the time-shortening popup. Both its completion
 * and the timer running out finish the upgrade; the timer case passes no model.
 */
using UnityEngine;
using App.Controller;
using App.Model.Kitchen;
using App.Model;
using App.View.Common.Bind;

namespace App.View.Kitchen {
	using Controller = App.Controller.Kitchen.KitchenController;

	public class StoveStatusUpgrading : StoveStatusBase {
		[SerializeField] protected BindZippedTextureView foodImage;

		public override void Draw() {
			bool foodActive = ((stove as Stove).food_id != 0 && (stove as Stove).master != null);
			if(foodActive == true) {
	        	foodImage.UpdateView("Recipe_Thumb_256", (stove as Stove).food_id.ToString());
				stoveImage.enabled = false;
			}
			else {
				stoveImage.enabled = true;
			}

	        stoveImage.gameObject.SetActive(!foodActive);
	        foodImage.gameObject.SetActive(foodActive);

			int subTime = (stove as Stove).GetUpgrageTimeSub();
			// The total is multiplied by 60 while the remaining time is not; for example, 15
			// becomes 900. The remaining time is first reduced by the upgrade time offset.
			StartTimer((stove as Stove).time_for_upgrade * 60, (stove as Stove).upgrade_remain_time - subTime);
		}

		protected override void ClickEvent() {
			LoadTimeShortPopup();
		}

		protected override void OnTimeShortCompleted(ModelBase model) {
			(stove as Stove).FinishUpgrade(model as Stove);
		}

		protected override void OnTimerCompleted() {
			(stove as Stove).FinishUpgrade(null);
		}
	}
}
