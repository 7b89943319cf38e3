/*
 * Recipe entry. GetItem returns null, so callers use GetRecipe, which first links the recipe to
 * this entry and needs item to be non-null.
 */
using App.Model.Recipe;

namespace App.Model.StarShop
{
	public class StarShopContentRecipe : StarShopContent
	{
		public Recipes item;

		public override StarShopContent.Item GetItem()
		{
			return null;
		}

		public Recipes GetRecipe() {
			this.item.starShopContent = this;
			return this.item;
		}
	}
}
