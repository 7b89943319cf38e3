/*
 * Shows one ice box stock entry as a recipe row. UpdateWidget fills the inherited recipe widgets
 * from the bound Recipes model and its icebox item, adds the stock count, and masks the row when
 * that count is zero. The tap and delayed-tap handlers both do nothing at zero stock; otherwise
 * they ask the controller to open the detail dialog for the recipe.
 */
namespace App.View.IceBox
{
	using App.Model;
	using App.View.Common.Button;
	using Controller;
	using Controller.Recipe.IceBox;
	using Model.Recipe;
	using Recipe;
	using UnityEngine;

	[RequireComponent(typeof(DelayEventButton))]
	public class IceBoxItemView : RecipeItemView
	{
		[SerializeField]
		private GameObject mask;
		[SerializeField]
		private UILabel foodNum;

		private App.Model.IceBox.Item icebox;

		public override void UpdateWidget (ModelBase model)
		{
			// The model is stored here instead of calling base.UpdateWidget, so RecipeItemView's
			// lock, cook time and new-icon handling never runs for ice box rows.
			this.model = model;
			this.recipe = model as Recipes;
			this.icebox = recipe.icebox;

			// カテゴリによって色を変える
			this.categoryBackground.color = recipe.food.GetCategoryBgColor ();

			// ランクによって色を変える
			this.levelBackground.color = recipe.food.GetCategoryColor ();

			// レア度
			for (int i = 0; i < this.rank.Count; i++) {
				// Star i is lit when i + 1 does not exceed the food rank; for example, rank 2
				// lights stars 0 and 1 only.
				this.rank [i].enabled = (i + 1) <= recipe.food.rank;
			}

			this.levelLabel.text = recipe.level.ToString ();
			this.levelLabel.gameObject.SetActive (!recipe.is_master);
			this.masterIcon.enabled = recipe.is_master;
	
			// A stock of 3 gives "3個".
			this.foodNum.text = icebox.GetNum ().ToString () + "個";

			this.categoryIcon.spriteName = recipe.food.CategorySprite;
			this._UpdateSpriteImage ();
			this.eventButton.HoldAnimationActive (true);

			// マスター
			if (recipe.is_master) {
				this.masterFrame.color = this.recipe.food.GetCategoryColor ();
			}
			this.master.SetActive (recipe.is_master);

			if (this.mask != null) {
				// The mask is optional on the object; when it is present, it covers the row only
				// while the stock is zero.
				this.mask.SetActive (this.icebox.GetNum () == 0);
			}
		}

		void OnClickEvent ()
		{
			if (this.icebox.GetNum () == 0) {
				return;
			}
			// When the GetController result has no IceBoxServeDialogController, the message goes
			// to that result; otherwise it goes to the inherited controller field.
			if (this.GetController ().GetComponent<IceBoxServeDialogController> () == null) {
				GetController ().SendMessage ("OnLoadDetailDialog", recipe);
			} else {
				controller.SendMessage ("OnLoadDetailDialog", recipe);
			}
		}

		void OnDelayEvent ()
		{
			if (icebox.GetNum () == 0) {
				return;
			}
			GetController ().SendMessage ("OnLoadDetailDialog", recipe);
		}

		public App.Model.IceBox.Item GetIceBox ()
		{
			return this.icebox;
		}
	}
}
