/*
 * Supplies the atlas sprite name for a recipe's food image.
 */
using App.Model;

namespace App.View.Recipe
{
	using Common;
	using Model.Recipe;

	public class FoodSpriteView : AtlasSpriteView
	{
		protected override string _getSpriteName ()
		{
			string spriteName = string.Empty;

			// The type check is an exact match, so subclasses of Recipes and all other models get
			// the empty name; food_id 42 yields "42_120".
			if (_model.GetType () == typeof(Recipes)) {
				Recipes recipe = _model as Recipes;
				spriteName = recipe.food_id.ToString () + "_120";
			}

			return spriteName;
		}
	}
}
