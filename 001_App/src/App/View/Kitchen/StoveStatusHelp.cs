/*
 * Shows a stove that can be helped: recipe thumbnail, live star ratings and a cooking countdown. A
 * click while can_help is set blocks further touches and sends OnHelp to the controller. The
 * help-result and help-fail coroutines, and the timer running out, each mark the stove as helped.
 */
using System.Collections;
using UnityEngine;
using App.Model.Kitchen;
using App.View.Common;
using App.Controller;
using App.View.Common.Bind;

namespace App.View.Kitchen {
	using Controller = App.Controller.Kitchen.KitchenController;

	public class StoveStatusHelp : StoveStatusBase {
		[SerializeField] protected BindZippedTextureView image;

		[SerializeField] private HelpManager helpManager;
		[SerializeField] private GameObject helpFail;

		public override void Draw() {
			image.UpdateView("Recipe_Thumb_256", (stove as Stove).food_id.ToString());
			stars.currentRating = (stove as Stove).rating;
			stars.currentFeatureRating = (stove as Stove).feature_rating;
			stars.Draw();

			int sb = (stove as Stove).GetCookTimeSub();

			// The remaining time is cut by the stove's cook-time offset before the timer starts;
			// for example, 300 remaining with an offset of 20 starts at 280.
			StartTimer((stove as Stove).cook_time, (stove as Stove).cooking_remain_time - sb);
		}

		public IEnumerator HelpAnimation() {
			yield return StartCoroutine(helpManager.PlayHelpGauge());
		}

		public IEnumerator HelpResultAnimation(HelpResult helpResult) {
			helpManager.PlaySteam();
			AddRating(helpResult.rating);
			AddFeatureRating(helpResult.feature_rating);
			yield return StartCoroutine(helpManager.PlayDropReward(helpResult.chef_exp, helpResult.peco));
			(stove as Stove).HasHelped();
		}

		public IEnumerator HelpFailAnimation() {
			GameObject go = (GameObject)NGUITools.AddChild(gameObject, helpFail);
			while (go != null) yield return 0;
			(stove as Stove).HasHelped();
		}

		protected override void ClickEvent() {
			if (!(stove as Stove).can_help) {
				return;
			}

			// Both the touch flag and the collider are turned off, so a second click cannot send
			// OnHelp again.
			isTouchEnabled = false;
			this.collider.enabled = false;

			GetController().SendMessage("OnHelp", this);
		}

		protected override void OnTimerCompleted() {
			(stove as Stove).HasHelped();
			GetController().SendMessage("OnTimerCompletedEvent", this);
		}

		protected override bool IsTouchEnabled() {
			return isTouchEnabled;
		}
	}
}
