/*
 * Shows a stove whose dish has finished cooking, and turns a click on it into a serve or an
 * ice-box insert through the kitchen controller. Draw starts DrawSync, which fills in the
 * thumbnail, count badge and confirmed star ratings. It also switches the status icon while the
 * ice box is open, and sets the bonus effect's rank if the food is a bonus food. The first
 * qualifying click clones the thumbnail into a hidden, half-scale foodImage beside this view.
 * FinishAnimation later shows that clone and hides this view, and SetImageAlpha acts on its
 * texture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Model.Kitchen;
using App.View.Common;
using App.Controller.Kitchen;
using App.Controller;
using App.View.Common.Bind;
using App.Model;
using App.Model.Feature;
using App.Model.Master;
using Holoville.HOTween;

namespace App.View.Kitchen {
	public class StoveStatusFinish : StoveStatusBase {
		[SerializeField] protected UILabel label;
		[SerializeField] protected BadgeView badge;
		[SerializeField] protected BindZippedTextureView _textureView;

		[SerializeField] protected GameObject serveFail;
		[SerializeField] protected GameObject iceBoxInsertFail;

		[SerializeField] protected ServeFinishManager serveFinishManager;

		public UISprite statusIconServe;
		public UISprite statusIconIceBox;
		public GameObject bonusEffect;
		public GameObject finishEffectPrefab;

		public GameObject foodImage { get; protected set; }

		protected UITexture image;
		/// <summary>
		/// Lets only one serve-fail effect run at a time; cleared once the spawned effect object is
		/// gone.
		/// </summary>
		private bool isServeFail = false;

		/// <summary>
		/// All work happens before the single yield break, so starting this from Draw completes it
		/// in the first step.
		/// </summary>
		public IEnumerator DrawSync() {
			_textureView.UpdateView("Recipe_Thumb_256", (stove as Stove).food_id.ToString());
			badge.LabelString = (stove as Stove).num.ToString();
			stars.currentRating = (stove as Stove).confirmed_rating;
			stars.currentFeatureRating = (stove as Stove).confirmed_feature_rating;
			stars.Draw();

			// This only switches to the ice-box icon; the serve icon comes back through
			// OnCloseIceBox.
			if (kitchenController.IsOpenIceBox()) {
				statusIconServe.gameObject.SetActive(false);
				statusIconIceBox.gameObject.SetActive(true);
			}

			FeatureBonusFood[] featureBonusFood = Global.FoodMasterService.getBonusFoods();

			for (int i = 0; i < featureBonusFood.Length; i++) {
				if ((stove as Stove).food_id == featureBonusFood[i].foodId) {
					// The rank comes from the level of the recipe built for this food id. The
					// first matching bonus entry wins, and the regular finish effect is turned
					// off.
					bonusEffect.SendMessage("SetRankEffect", featureBonusFood[i].GetEffectRank(Global.UserRecipeService.createRecipesAddRequiredRecipes((stove as Stove).food_id).level));
					finishEffectPrefab.SetActive(false);
					break;
				}
			}

			yield break;
		}

		public override void Draw() {
			StartCoroutine(DrawSync());
		}

		public void Serve() {
			SetImageAlpha(1);
			isServing = true;
		}

		public IEnumerator ServeFailAnimation() {
			if (isServeFail) yield break;

			isServeFail = true;

			// Polls each frame until the spawned effect object is destroyed; until then, further
			// calls return at once.
			GameObject go = (GameObject)NGUITools.AddChild(gameObject, serveFail);
			while (go != null) yield return 0;
			isServeFail = false;
		}

		public IEnumerator IceBoxInsertFailAnimation() {
			GameObject go = (GameObject)NGUITools.AddChild(gameObject, iceBoxInsertFail);
			while (go != null) yield return 0;
		}

		public IEnumerator FinishAnimation(ServeResult model, System.Action<App.View.Common.GainChefExp> callback, bool isShefExpAnimationSimple = false) {
			// foodImage is created in ClickEvent and is dereferenced once the manager's play
			// coroutine ends, so this has to follow a click that created it.
			serveFinishManager.Initialize(stove as Stove, model);

			yield return StartCoroutine(serveFinishManager.Play(callback, isShefExpAnimationSimple));
			foodImage.SetActive(true);
			gameObject.SetActive(false);
		}

		protected override void ClickEvent() {
			// Clicks do nothing until the stove reports finished.
			if (!(stove as Stove).IsFinish()) {
				return;
			}

			if (foodImage == null) {
				// Created once, as a sibling of this view, by cloning the thumbnail view. It stays
				// hidden until FinishAnimation, and its UITexture is cached for SetImageAlpha.
				foodImage = NGUITools.AddChild(transform.parent.gameObject, _textureView.gameObject);
				foodImage.transform.localScale = new Vector3(0.5f, 0.5f);
				foodImage.SetActive(false);

				image = foodImage.GetComponent<UITexture>();
			}

			// Serving is tried before the ice-box insert; if neither is allowed, the click is
			// ignored.
			if (kitchenController.CanServe()) {
				kitchenController.SendMessage("OnServe", this);
			} else if (kitchenController.CanIceBoxInsert()) {
				kitchenController.TryIceBoxInsert(this);
			}
		}

		protected override void DelayEvent() {
			// A delayed press offers the level-up popup only while the controller allows stove
			// level-ups.
			if (kitchenController.CanStoveLevelUp()) {
				LoadUnlockPopup();
			}
		}

		protected override void OnUnlockCompleted(ModelBase model) {
			(stove as Stove).BeginUpgrade(model as Stove);
		}

		public void SetImageAlpha(float alpha) {
			// Does nothing until ClickEvent has created the image clone.
			if (image != null) {
				image.alpha = alpha;
			}
		}

		public override void OnOpenIceBox() {
			base.OnOpenIceBox();

			statusIconServe.gameObject.SetActive(false);
			statusIconIceBox.gameObject.SetActive(true);
		}

		public override void OnCloseIceBox() {
			base.OnCloseIceBox();

			statusIconServe.gameObject.SetActive(true);
			statusIconIceBox.gameObject.SetActive(false);
		}

	}
}
