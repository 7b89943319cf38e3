/*
 * Shows the details of one recipe and lists its ice box entries as rows to pick from for serving.
 * OnLoad binds the recipe's fields, waits for the open animation, then rebuilds the rows, handing
 * each one this controller, its entry and the recipe's ice box. Opening the serve confirmation
 * follows a close-then-open pattern: the request is stored, this dialog closes, and the
 * confirmation dialog is created with that request once the unload animation completes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using App.Controller.Floor;
using App.Controller.Shop;
using App.Controller.Gacha;
using App.Controller.Recipe;
using App.Service;
using App.View;
using App.View.Recipe.IceBox;
using App.View.Common.Bind;
using App.View.Common;

namespace App.Controller.Recipe.IceBox {
	public class IceBoxServeDialogController : RecipeDialogBaseController {
		[SerializeField]
		protected BindZippedTextureView textureView;

		[SerializeField]
		private List<UISprite> rank;
		[SerializeField]
		private UISprite categoryBackground;
		[SerializeField]
		private UISprite categoryIcon;
		[SerializeField]
		private UILabel rankLabel;

		[SerializeField]
		private GameObject foodNmuberObject;
		[SerializeField]
		private TextView recipeDetailNameText;

		[SerializeField]
		private GameObject rateViewPrefab;

		[SerializeField]
		private GameObject iceBoxServeConfirmDialogPrefab;

		private Model.Recipe.Recipes recipe;

		private IceBoxServeSelectView iceBoxServeSelectView;

		[SerializeField]
		private UIPanel _panel;
		[SerializeField]
		private UIScrollBar _scroll;
		/// <summary>
		/// Vertical spacing between entry rows, and also the y position of the first row.
		/// </summary>
		private float viewHeight = 100;

		private float pageHeight;
		private float totalHeight;

		private FloorController floorController;

		ControllerRequest reqestUnloadAnimation;

		public override IEnumerator OnLoad (ControllerRequest request) {
			yield return StartCoroutine(base.OnLoad(request));

			this.floorController = request.Get<FloorController>("FloorController");
			this.recipe = request.Get<Model.Recipe.Recipes>("Recipe");
			textureView.UpdateView("Recipe_Thumb_512", recipe.food_id.ToString());

			categoryBackground.color = recipe.food.GetCategoryColor();
			categoryIcon.spriteName = recipe.food.CategorySprite;
			for (int i = 0; i < rank.Count; i++) {
				// Example: rank 3 with five sprites enables the first three.
				rank[i].enabled = (i + 1 <= recipe.food.rank);
			}

			rankLabel.text = recipe.food.rank.ToString();

			// ランク表示の位置
			Transform rankTransform = rank[0].GetComponentInParent<UIGrid>().transform;
			// Shifts the grid left by half a sprite width for each star beyond the first, so the
			// visible stars stay centered. Example: width 40 and rank 3 give 20 * 2 = 40; width /
			// 2 is integer division.
			float rankX = rank[0].width / 2 * (recipe.food.rank - 1);
			rankTransform.localPosition = new Vector3(-rankX, 10, 0);

			Dispatcher.Set("Name", recipe.food.name);
			Dispatcher.Set("Comment", recipe.food.comment);
			Dispatcher.Set("UnlockLevel", recipe.food.unlock_level);
			Dispatcher.Set("SalePeco", recipe.food.peco);
			Dispatcher.Set("CategoryName", recipe.food.category_name);
			// D3 pads to three digits, so 7 becomes "007"; a food number of 0 hides the number
			// object.
			Dispatcher.Set("FoodNumber", recipe.food_number.ToString("D3"));
			Dispatcher.Set("Level", recipe.level);
			Dispatcher.Set("MaxLevel", recipe.max_level);
			Dispatcher.Set("Exp", recipe.exp);
			Dispatcher.Set("NextExp", recipe.next_exp);
			Dispatcher.Set("CookTimeLabel", recipe.CookTimeLabel);
			Dispatcher.Set("Num", recipe.num);
			Dispatcher.Set("Price", recipe.price);
			foodNmuberObject.SetActive(recipe.food_number != 0);

			Dispatcher.Notify();


			// アニメーション終了待ち
			yield return loadAnimationEnded;
			// Text width and rows are handled only after the open animation has ended.
			recipeDetailNameText.UpdateTextWidthSize();

			ResetView();
			Vector3 nextPos = new Vector3(0f, viewHeight, 0f);


			// Rows are placed top-down: with viewHeight 100 the first is at y 100, the second at 0
			// and the third at -100.
			foreach (Model.IceBox.Detail rate in recipe.icebox.list) {

				GameObject go = NGUITools.AddChild(_panel.gameObject, rateViewPrefab);
				Transform trans = go.transform;
				trans.localPosition = nextPos;
				nextPos += -Vector3.up * viewHeight;

				go.GetComponent<IceBoxServeSelectView>().UpdateWidget(this, rate, this.recipe.icebox);
				
			}

			// The visible height is the panel's clip height, read after the rows are added.
			pageHeight = _panel.clipRange.w;

			yield return StartCoroutine(CoScrollAnimation());
		}


		private void ResetView() {
			for (int i = 0; i < _panel.transform.childCount; i++) {
				// Destroy is deferred to the end of the frame, so childCount stays stable while
				// iterating by index; deactivating hides the old rows at once.
				GameObject oldGo = _panel.transform.GetChild(i).gameObject;
				oldGo.SetActive(false);
				UnityEngine.Object.Destroy(oldGo);
			}

		}

		private void OnLoadConfirmDialog(ControllerRequest req) {
			// The request is kept in a field because it is needed only after the unload animation
			// finishes.
			this.reqestUnloadAnimation = req;
			this.unloadAnimationCompleted = OnUnloadAnimationCompletedLoadConfirmDialog;

			Global.SceneManager.CloseDialog(this);
		}
		private IEnumerator OnUnloadAnimationCompletedLoadConfirmDialog() {
			Global.SceneManager.InstantiateDialog(this.iceBoxServeConfirmDialogPrefab, this.reqestUnloadAnimation);
			yield return 0;
		}

		public IEnumerator CoScrollAnimation() {
			yield return 0;
			// When the content is taller than the panel the bar moves to 1; otherwise its value
			// and size are zeroed, and the clip x offset is reset either way.
			if (totalHeight > pageHeight) {
				_scroll.value = 1;
			} else {
				_scroll.value = 0;
				_scroll.barSize = 0;
			}
			Vector4 clipRange = _panel.clipRange;
			clipRange.x = 0;
			_panel.clipRange = clipRange;
		}

	}
}
