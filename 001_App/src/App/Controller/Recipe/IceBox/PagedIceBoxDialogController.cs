/*
 * Ice box variant of the paged recipe dialog: it lists recipes from the ice box service filtered
 * by category and order, nine per page, and keeps the sort order under its own preference key.
 * Choosing a recipe closes this dialog and, after the unload animation, opens the serve dialog
 * with that recipe. Category and order changes come back through callbacks that reset to the first
 * page and rerun Initialize.
 */
using UnityEngine;
using System.Collections;
using Sy;
using System.Collections.Generic;
using System;
using System.Linq;
using App.Controller.Floor;
using App.Controller.Shop;
using App.Controller.Gacha;
using App.Controller.Recipe;
using App.View.Recipe;
using App.Service;
using App.View;
using App.Model.IceBox;
using App.View.IceBox;

namespace App.Controller.Recipe.IceBox {
	public class PagedIceBoxDialogController : PagedRecipeDialogController {

		[SerializeField]
		protected IceBoxServeDialogController serveDialog;
	
		/// <summary>
		/// Built in Initialize and returned by GetItems, so pages read from this cached list until
		/// Initialize runs again.
		/// </summary>
		protected List<Model.Recipe.Recipes> modelList;

		protected override void SetPrefsOrder () {
			// Falls back to level order when no preference has been saved.
			order = SyPlayerPrefs.GetInt("IceboxOrder", (int)App.Model.Recipe.SortType.Level);
		}

		public override void OnLoadDetailDialog(Model.Recipe.Recipes recipe) {
			this.recipe = recipe;
			this.unloadAnimationCompleted = OnUnloadAnimationCompletedLoadDetailDialog;

			Global.SceneManager.CloseDialog(this);
		}

		public override IEnumerator OnUnloadAnimationCompletedLoadDetailDialog() {
			// recipe was stored by OnLoadDetailDialog before this dialog closed.
			ControllerRequest req = ControllerRequest.Create("Recipe", recipe);
			Global.SceneManager.InstantiateDialog(serveDialog.gameObject, req);
			yield return 0;
		}

		public override IEnumerator OnChangeCategory(SelectDialogController dialog) {
			Action<string> callback = CallbackChangeCategory();
			// The current category is passed as a string, and the callback parses the choice back
			// into an int.
			ControllerRequest request = ControllerRequest.Create(
				"IsSelectTypeCategory", true,
				"Selected", category.ToString(),
				"Callback", callback,
				"HasBonusFood", recipeService.HasBonusFood,
				"IsIceBox", true);
			yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(
				dialog.gameObject,
				request,
				this.selectDialogTarget)
			);
		}

		protected override Action<string> CallbackChangeCategory() {
			return (select) => {
				currentPage = 0;
				// int.Parse throws if the selection is not numeric; category 93 additionally
				// refreshes the recipe panel before the grid changes.
				category = int.Parse(select);
				StartCoroutine(Initialize());
				if (category == 93)
					UpdateRecipePanel();
				ChangeGrid();
			};
		}

		protected override Action<string> CallbackChangeOrder() {
			return (select) => {
				currentPage = 0;
				order = int.Parse(select);
				// Saved at once, so SetPrefsOrder restores this order the next time the dialog
				// opens.
				SyPlayerPrefs.SetInt("IceboxOrder", order);
				SyPlayerPrefs.Save();
				StartCoroutine(Initialize());
			};
		}


		protected override IEnumerator Initialize() {
			// The first load clears the paginator and hides the page instantly, while later loads
			// fade it out over 0.2 seconds.
			if (!isFirstLoaded) {
				recipeService.Paginator.Clear();
				TweenPageAlpha(1, 0, 0);
			} else {
				TweenPageAlpha(1, 0, 0.2f);
			}

			modelList = Global.IceBoxService.list.CreateFilteredList(category, order);
			this.currentItemCount = modelList.Count;

			currentPage = 0;
			// Nine items per page: 0 items give -1, clamped to 0; 9 items give 0; 10 items give 1.
			currentPageMax = (int)Math.Floor((currentItemCount - 1f) / 9d);
			if (currentPageMax < 0) currentPageMax = 0;

			if (pageIndexPoints.transform.childCount > 0) {
				foreach (var child in pageIndexPoints.GetComponentsInChildren<UISprite>()) {
					Destroy(child.gameObject);
				}
			}

			InitializePagePointAndScrollBar();

			LoadPage(currentPage);
			UpdateText();

			TweenPageAlpha(0, 1, 0.2f);
			// Waiting for the end of the frame lets the destroyed index points go before
			// Reposition lays out the new ones; a point is scaled only when there are items.
			yield return new WaitForEndOfFrame();
			pageIndexPoints.Reposition();
			if (this.currentItemCount > 0)
				ScaleIndexPoint(0, -1);
			pageParent.transform.localPosition = defaultPageParentPosition;
			isStopMovePage = false;
		}

		protected override List<Model.Recipe.Recipes> GetItems() {
			return modelList;
		}

		protected override void CreateRecipePanelView() {
			// Adds views until their count matches the recipe panel count in the castle team
			// service; existing views are reused and none are removed.
			while (recipePanelViews.Count < Global.CastleTeamService.recipePanel.Count) {
				GameObject panelObject = NGUITools.AddChild(gridRecipePanel.gameObject, viewPrefab);
				recipePanelViews.Add((RecipeItemView) panelObject.GetComponent<IceBoxItemView>());
			}
		}

		/// <summary>
		/// Panel recipes come from the ice box list, not from the recipe service.
		/// </summary>
		protected override List<Model.Recipe.Recipes> GetRecipePanelRecipes() {
			return Global.IceBoxService.list.CreateRecipePanelList();
		}
	}
}
