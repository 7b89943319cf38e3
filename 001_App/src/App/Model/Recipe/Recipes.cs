/*
 * Combines a user recipe with its food master for the cookbook, adding ice box stock and a star
 * shop offer when present. Its checks compare cost, price and unlock level against the current
 * user, and StableSort reorders a list in place by a Sort value.
 */
using System.Collections.Generic;
using System.Linq;

namespace App.Model.Recipe
{
	/// <summary>
	/// 料理本・レシピ一覧で使うレシピ（ユーザーのレシピとマスターを合わせたもの）
	/// </summary>
	public class Recipes : ModelBase
	{
		public int food_id;
		public int level;
		public int max_level;
		public int num;
		public int cook_num;
		public string last_cook_date;
		public int cook_time;			// 秒
		public int food_number;
		public bool is_master;
		public int exp;
		public int next_exp;
		public int cost;
		public int price;
		public bool is_new;
		public bool is_learned;
		public bool is_lock;
		public Food food;
		public List<Recipes> required_recipes;

		// アイスボックスの在庫（アイスボックス一覧の時だけ）
		public IceBox.Item icebox;
		// スターショップで売られている時の商品
		public StarShop.StarShopContentRecipe starShopContent;

		public string CookTimeLabel
		{
			get { return global::Util.StringHelper.Time2FormatString(cook_time); }
		}

		public bool IsStarShop
		{
			get { return starShopContent != null; }
		}

		public bool IsLevelMax()
		{
			return level >= max_level;
		}

		// 調理に必要なペコが足りているか
		public bool CanCooking()
		{
			return Global.UserService.OwnUser.peco >= cost;
		}

		// 習得に必要なペコが足りているか
		public bool CanPurchase()
		{
			// Needs food to be set, and so do CanUnlockLevel and the rank and acquisition sorts.
			return Global.UserService.OwnUser.peco >= food.peco;
		}

		// 習得できるレベルに達しているか
		public bool CanUnlockLevel()
		{
			return Global.UserService.OwnUser.level >= food.unlock_level;
		}

		// 習得できるか（レベルと必要レシピの条件）
		public bool CanUnlock()
		{
			return !is_lock && CanUnlockLevel();
		}

		public static void StableSort(List<Recipes> list)
		{
			// The no-argument form passes Swap, which falls to the default branch and orders by
			// food_number ascending.
			StableSort(list, (int)Sort.Swap);
		}

		// OrderBy は安定ソートなので同じ値のものは元の並びのまま
		public static void StableSort(List<Recipes> list, int sort)
		{
			IEnumerable<Recipes> sorted;
			switch ((Sort)sort)
			{
				case Sort.Old:
					sorted = list.OrderBy(r => r.food_id);
					break;
				case Sort.New:
					// Entries with is_new come first, then higher food_id first within each group.
					sorted = list.OrderByDescending(r => r.is_new).ThenByDescending(r => r.food_id);
					break;
				case Sort.HighLevel:
					sorted = list.OrderByDescending(r => r.level);
					break;
				case Sort.LowLevel:
					sorted = list.OrderBy(r => r.level);
					break;
				case Sort.Recent:
					sorted = list.OrderByDescending(r => r.last_cook_date);
					break;
				case Sort.LongTime:
					sorted = list.OrderByDescending(r => r.cook_time);
					break;
				case Sort.ShortTime:
					sorted = list.OrderBy(r => r.cook_time);
					break;
				case Sort.HighRank:
					sorted = list.OrderByDescending(r => r.food.rank);
					break;
				case Sort.LowRank:
					sorted = list.OrderBy(r => r.food.rank);
					break;
				case Sort.Acquisition:
					// Learned recipes come first, and each group is ordered by rising unlock
					// level.
					sorted = list.OrderByDescending(r => r.is_learned).ThenBy(r => r.food.unlock_level);
					break;
				case Sort.IceBoxHighNum:
					// Recipes without ice box data count as 0 stock.
					sorted = list.OrderByDescending(r => r.icebox == null ? 0 : r.icebox.GetNum());
					break;
				case Sort.IceBoxLowNum:
					sorted = list.OrderBy(r => r.icebox == null ? 0 : r.icebox.GetNum());
					break;
				default:
					sorted = list.OrderBy(r => r.food_number);
					break;
			}
			// The sequence is materialised before Clear, because OrderBy reads the list lazily and
			// would otherwise see it emptied.
			List<Recipes> result = sorted.ToList();
			list.Clear();
			// Contents are replaced in place, so every holder of this list sees the new order.
			list.AddRange(result);
		}
	}
}
