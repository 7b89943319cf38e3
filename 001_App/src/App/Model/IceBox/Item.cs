/*
 * Describes one stored dish and its counts per rating, with a recipe set built on demand and a
 * check for whether the dish can be served now.
 */
using System.Collections.Generic;

namespace App.Model.IceBox
{
	/// <summary>
	/// アイスボックスに入っている料理
	/// </summary>
	public class Item : ModelBase
	{
		public int itemId;			// food_id
		public List<Detail> list = new List<Detail>();	// 評価ごとの数

		protected Recipe.Recipes _recipes;

		/// <summary>
		/// この料理のレシピ（初回に作って使い回す）
		/// </summary>
		public Recipe.Recipes recipes
		{
			get
			{
				if (_recipes == null)
				{
					// Built on first access and then cached; a later change to itemId does not
					// rebuild it.
					_recipes = Global.UserRecipeService.createRecipes(itemId);
				}
				return _recipes;
			}
		}

		public int GetNum()
		{
			int num = 0;
			if (list != null)
			{
				foreach (Detail detail in list)
				{
					num += detail.num;
				}
			}
			return num;
		}

		/// <summary>
		/// 提供できるか（在庫があり、空いているテーブルがある）
		/// </summary>
		public bool CanServe()
		{
			// Stock is checked first, so an item with none never touches the user's tables.
			if (GetNum() == 0)
			{
				return false;
			}
			foreach (Floor.Table table in Global.UserService.OwnUser.tables)
			{
				if (table.IsFree())
				{
					return true;
				}
			}
			return false;
		}
	}
}
