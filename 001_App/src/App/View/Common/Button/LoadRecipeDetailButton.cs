/*
 * Instantiates the dialog prefab through the scene manager with foodId under the request key
 * FoodId. The quest detail controller's object is passed as the last argument, or null when none
 * was set.
 */
using UnityEngine;
using App.Controller;
using App.Controller.Recipe;

namespace App.View.Common.Button
{
	/// <summary>
	/// Opens the recipe detail dialog for the food that the step sets.
	/// </summary>
	public class LoadRecipeDetailButton : LoadButtonBase
	{
		public RecipeDetailDialogController dialog;
		private int foodId;
		private QuestDetailController questDetailController;

		public void SetFoodId(int foodId)
		{
			this.foodId = foodId;
		}

		public void SetQuestDetailController(QuestDetailController controller)
		{
			questDetailController = controller;
		}

		/// <summary>
		/// foodId stays 0 unless SetFoodId ran first, and an unset dialog throws
		/// NullReferenceException here.
		/// </summary>
		protected override void Execute()
		{
			Global.SceneManager.InstantiateDialog(dialog.gameObject, ControllerRequest.Create("FoodId", foodId), questDetailController != null ? questDetailController.gameObject : null);
		}
	}
}
