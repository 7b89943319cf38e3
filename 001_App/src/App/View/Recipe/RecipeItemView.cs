/*
 * List row for a recipe. UpdateWidget binds category colors, rarity stars, a level or master
 * marker, cook time, the new badge and the thumbnail from a Recipes model, then picks a lock
 * presentation from the learned, star shop, unlock and lock flags. A tap asks the controller for
 * the detail dialog of the bound recipe. The delayed event of the required DelayEventButton does
 * the same, but only for learned recipes. UpdateView only reloads the thumbnail.
 */
using System.Collections.Generic;

using App.Controller;
using App.Model;
using App.View.Common;
using App.View.Common.Bind;
using App.View.Common.Button;

namespace App.View.Recipe
{
	using Common;
	using Controller.Recipe;
	using Model.Recipe;
	using UnityEngine;

	[RequireComponent(typeof(DelayEventButton))]
	public class RecipeItemView : ListViewBase
	{
		#region ui
		[SerializeField]
		protected UISprite spriteImage;
		[SerializeField]
		protected UILabel cookTime;
		[SerializeField]
		protected UISprite categoryBackground;
		[SerializeField]
		protected UISprite levelBackground;
		[SerializeField]
		protected CustomUILabel levelLabel;
		[SerializeField]
		protected UISprite masterIcon;
		[SerializeField]
		protected List<UISprite> rank;
		[SerializeField]
		protected UISprite newIcon;
		[SerializeField]
		protected UISprite categoryIcon;
		[SerializeField]
		protected GameObject cookTimeGo;
		[SerializeField]
		protected GameObject locked;
		[SerializeField]
		protected GameObject unlocked;
		[SerializeField]
		public GameObject foodNumber;
		[SerializeField]
		public GameObject recipePanelChecked;
		[SerializeField]
		protected GameObject master;
		[SerializeField]
		protected UISprite masterFrame;
		[SerializeField]
		protected BindZippedTextureView zippedView;
		[SerializeField]
		protected SingleText unlockLevel;
		#endregion

		/// <summary>
		/// RequireComponent guarantees a DelayEventButton on this object, so the lookup in Awake
		/// finds one.
		/// </summary>
		protected DelayEventButton eventButton;

		protected App.Model.Recipe.Recipes recipe;
		protected bool isViewMode;

		#region methods
		#region MonoBehaviour method
		public override void Awake ()
		{
			base.Awake ();
			this.eventButton = GetComponent<DelayEventButton> ();
		}
		#endregion

		#region ListViewBase override method
		public override void UpdateView ()
		{
			_UpdateSpriteImage ();
		}

		public override void UpdateWidget (ModelBase model)
		{
			base.UpdateWidget (model);
			recipe = model as Recipes;

			// カテゴリによって色を変える
			this.categoryBackground.color = recipe.food.GetCategoryBgColor ();

			// ランクによって色を変える
			this.levelBackground.color = recipe.food.GetCategoryColor ();

			// レア度
			for (int i = 0; i < this.rank.Count; i++) {
				// With food.rank 3 and five star sprites, sprites 0 to 2 are lit and sprites 3 and
				// 4 are hidden.
				this.rank [i].enabled = (i + 1) <= recipe.food.rank;
			}

			this.levelLabel.text = recipe.level.ToString ();

			// マスターでない場合は、Level表記
			this.levelLabel.gameObject.SetActive (!recipe.is_master);
			// Master recipes show the master icon in place of the level number.
			this.masterIcon.enabled = recipe.is_master;

			this.cookTime.text = recipe.CookTimeLabel;
			this.categoryIcon.spriteName = this.recipe.food.CategorySprite;
			this.newIcon.gameObject.SetActive (this.recipe.is_new); // New?

			var flag = this.Get ("IsViewMode");
			// An optional value set on the view; when it is absent, the flag is false.
			this.isViewMode = flag == null ? false : (bool)flag;

			// 画像
			this._UpdateSpriteImage ();

			// クックタイム
			if (recipe.is_learned) {
				// Learned recipes keep the hold animation, show the cook time and hide both lock
				// overlays.
				this.eventButton.HoldAnimationActive (true);
				this.cookTimeGo.SetActive (true);
				this.locked.SetActive (false);
				this.unlocked.SetActive (false);
			} else {
				// For unlearned recipes, the hold animation and cook time start off. The branches
				// below are tested in order: star shop, unlockable non-other food, other food,
				// then the rest, so a star shop recipe never shows a lock.
				this.eventButton.HoldAnimationActive (false);
				this.cookTimeGo.SetActive (false);

				// アンロックレシピ限定バナーで入手できるもの
				if (recipe.IsStarShop) {
					// Star shop recipes show the cook time again, together with the unlocked
					// overlay.
					this.cookTimeGo.SetActive (true);
					this.locked.SetActive (false);
					this.unlocked.SetActive (true);
				}
				// アンロックしゃDETAILボタンを見れるように
				else if (recipe.CanUnlock () && !recipe.food.IsOther) {
					this.locked.SetActive (false);
					this.unlocked.SetActive (true);
				} else if (recipe.food.IsOther) {
					// ロックしてレベル表記も部じr
					this.unlockLevel.SetText (string.Empty, string.Empty);
					// Foods flagged IsOther show the lock with empty unlock text.
					this.locked.SetActive (true);
					this.unlocked.SetActive (false);
				} else {
					// アンロックしていないレシピの場合はロックアイコンに差し替え
					if (recipe.is_lock) {
						// is_lock shows the not-learnable text; otherwise the required level is
						// shown, e.g. unlock_level 15 fills the localized level format with "15".
						this.unlockLevel.SetText ("{0}", Localization.instance.Get ("RecipeDialog_ListItem_NotLearnable"));						
					} else {
						this.unlockLevel.SetText (Localization.instance.Get ("RecipeDialog_ListItem_Format_Level"), recipe.food.unlock_level.ToString ());
					}
					this.locked.SetActive (true);
					this.unlocked.SetActive (false);
				}
			}

			// マスター
			if (recipe.is_master) {
				this.masterFrame.color = this.recipe.food.GetCategoryColor ();
			}
			this.master.SetActive (recipe.is_master);
		}
		#endregion

		void OnClickEvent ()
		{
			// When the GetController result has no RecipeDetailDialogController, the message goes
			// to that result; otherwise it goes to the inherited controller field.
			if (this.GetController ().GetComponent<RecipeDetailDialogController> () == null) {
				GetController ().SendMessage ("OnLoadDetailDialog", recipe);
			} else {
				controller.SendMessage ("OnLoadDetailDialog", recipe);
			}
		}

		void OnDelayEvent ()
		{
			// 未解放なら反応させない
			if (!this.recipe.is_learned)
				return;

			GetController ().SendMessage ("OnLoadDetailDialog", recipe);
		}

		public App.Model.Recipe.Recipes GetRecipe ()
		{
			return this.recipe;
		}

		protected void _UpdateSpriteImage ()
		{
			// UpdateView can run before UpdateWidget has bound a recipe, and this return avoids
			// reading food_id from null.
			if (this.recipe == null) {
				return;
			}
			this.zippedView.UpdateView ("Recipe_Thumb_256", recipe.food_id.ToString ());
			this.HideLoadingIcon ();
		}

		/// <summary>
		/// リクエスト後処理(アンロード)
		/// </summary>
		public override void UnloadRequest ()
		{
			base.UnloadRequest ();
		}

		/// <summary>
		/// リクエスト後処理(再読み込み)
		/// </summary>
		/// <param name="view">View.</param>
		public override void ReloadRequest (BindPaginatorView view)
		{
			base.ReloadRequest (view);
		}
		#endregion
	}
}
