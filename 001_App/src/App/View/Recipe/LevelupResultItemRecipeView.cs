/*
 * Renders one recipe in a level-up result list: category colors, rank sprites, level or master
 * mark, category icon, lock overlay and a zipped thumbnail. UpdateWidget caches the Recipes model
 * and sets the widgets from it. UpdateView only reloads the thumbnail, and only once a recipe is
 * cached.
 */
using UnityEngine;
using System.Collections.Generic;
using App.View.Common.Bind;
using App.Model.Recipe;

namespace App.View.Recipe
{
	public class LevelupResultItemRecipeView : ListViewBase
	{
		[SerializeField] private UISprite spriteImage;
		[SerializeField] private UISprite categoryBackground;
		[SerializeField] private UISprite levelBackground;
		[SerializeField] private CustomUILabel levelLabel;
		[SerializeField] private UISprite masterIcon;
		[SerializeField] private List<UISprite> rank;	
		[SerializeField] private UISprite categoryIcon;
		[SerializeField] private GameObject locked;
		[SerializeField] private GameObject master;
		[SerializeField] private UISprite masterFrame;

		[SerializeField]
		private BindZippedTextureView zippedView;

		private Recipes recipe;

		public LevelupResultItemRecipeView(){}

		public override void Awake()
		{
			base.Awake();
		}

		public override void UpdateView()
		{
			this._UpdateSpriteImage();
		}

		public override void UpdateWidget(App.Model.ModelBase model)
		{
			base.UpdateWidget(model);
			// UpdateWidget expects a Recipes model; the lines below read recipe and recipe.food
			// directly.
			recipe = model as Recipes;

			categoryBackground.color = recipe.food.GetCategoryBgColor();
			levelBackground.color = recipe.food.GetCategoryColor();
			// Rank sprites are enabled up to the food's rank, e.g. rank 3 with five sprites
			// enables the first three.
			for (int i = 0; i < rank.Count; i++) {
				rank[i].enabled = (i + 1 <= recipe.food.rank);
			}

			levelLabel.text = recipe.level.ToString();
			levelLabel.gameObject.SetActive(!recipe.is_master);
			masterIcon.enabled = recipe.is_master;
			categoryIcon.spriteName = recipe.food.CategorySprite;
			this._UpdateSpriteImage();

			// The lock overlay shows only when the recipe is not learned, not a star-shop recipe
			// and cannot be unlocked.
			if (recipe.is_learned) {
				locked.SetActive (false);
			}
			else if (recipe.IsStarShop) {
				locked.SetActive (false);
			}
			else if (recipe.CanUnlock ()) {
				locked.SetActive (false);
			}
			else {
				locked.SetActive (true);
			}

			if (recipe.is_master) {
				masterFrame.color = recipe.food.GetCategoryColor();
			}
			master.SetActive(recipe.is_master);
		}

		private void _UpdateSpriteImage()
		{
			if (this.recipe == null) return;
			// The thumbnail is requested by food_id under the Recipe_Thumb_256 group, and the
			// loading icon is hidden right after the request.
			this.zippedView.UpdateView("Recipe_Thumb_256", recipe.food_id.ToString());
			this.HideLoadingIcon();
		}

		public override void UnloadRequest()
		{
			base.UnloadRequest();

		}

		public override void ReloadRequest(BindPaginatorView view)
		{
			base.ReloadRequest(view);
		}
	}
}
