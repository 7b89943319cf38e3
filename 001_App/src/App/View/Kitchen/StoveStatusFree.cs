/*
 * Shows an idle stove with its level. On click, while recipe selection is allowed, it asks the
 * controller to load recipe selection for this stove id, with a callback that starts cooking here
 * using the chosen stove. A delayed press may open the level-up popup.
 */
using System;
using UnityEngine;
using App.Controller;
using App.Model.Kitchen;
using App.Model;
using App.View.Common.Bind;

namespace App.View.Kitchen {
	using Controller = App.Controller.Kitchen.KitchenController;

	public class StoveStatusFree : StoveStatusBase {
		[SerializeField] protected UILabel level;

		public override void Draw() {
			level.text = "Lv " + (stove as Stove).level;
		}

		protected override void ClickEvent() {
			if (kitchenController.CanRecipeSelect()) {
				Action<Stove> callback = delegate(Stove stove) {
					(this.stove as Stove).BeginCooking(stove);
				};

				kitchenController.SendMessage("OnLoadRecipe", ControllerRequest.Create(new System.Object[] { "StoveId", (this.stove as Stove).stove_id, "Callback", callback }));
			}
		}

		protected override void DelayEvent() {
			if (kitchenController.CanStoveLevelUp()) {
				LoadUnlockPopup();
			}
		}

		protected override void OnUnlockCompleted(ModelBase model) {
			(stove as Stove).BeginUpgrade(model as Stove);
		}
	}
}
