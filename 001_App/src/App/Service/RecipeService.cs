/*
 * Serves the cookbook in four ways: paged recipe lists built locally from the user's recipes, one
 * fetched recipe with its required recipes, owned bonus foods, and a learn request. The paged
 * lists use a cache keyed by category and order. Results land in properties read after each
 * coroutine ends. ClearCache drops the list and the last fetched recipe, so the next RequestList
 * rebuilds.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using App.Controller.DialogButton;
using App.Model.Feature;
using App.Model.Recipe;
using App.Util;

namespace App.Service
{
	/// <summary>
	/// 料理本のレシピ一覧・詳細・習得
	/// </summary>
	public class RecipeService : ServiceBase
	{
		/// <summary>
		/// 習得後のユーザーの値
		/// </summary>
		public class LearnedResult
		{
			public int peco;
			public int recipe_num;
		}

		public Paginator<Recipes> Paginator { get; private set; }
		public Recipes Recipe { get; private set; }
		public LearnedResult Learned { get; private set; }
		public HasBonusFood HasBonusFood { get; private set; }

		// カテゴリと並び順ごとに作った一覧（レシピの状態が変わったらClearCacheで捨てる）
		private List<Recipes> cacheList;
		private int cacheCategory;
		private int cacheOrder;

		public RecipeService() : base()
		{
			Paginator = new Paginator<Recipes>();
		}

		public void ClearCache()
		{
			cacheList = null;
			Recipe = null;
		}

		/// <summary>
		/// ユーザーのレシピから料理本の1ページを作ってPaginatorに足す。perpageが0なら件数だけ
		/// </summary>
		public IEnumerator RequestList(int page, int perpage, int category, int order)
		{
			// The list is rebuilt only when missing or when category or order changed. Otherwise
			// the cached list is reused even if recipe data has since changed.
			if (cacheList == null || cacheCategory != category || cacheOrder != order) {
				cacheList = Global.UserRecipeService.getListByBook(category, order);
				cacheCategory = category;
				cacheOrder = order;
			}
			Paginator.total = cacheList.Count;
			// A page or perpage of zero or less sets total only, without adding entries.
			if (page > 0 && perpage > 0) {
				int start = (page - 1) * perpage;
				if (start < cacheList.Count) {
					// With 23 recipes at 10 per page, page 3 starts at 20 and adds 3.
					List<Recipes> list = cacheList.GetRange(start, Math.Min(perpage, cacheList.Count - start));
					Paginator.AddList(list, recipe => new Predicate<Recipes>(o => o.food_id == recipe.food_id));
				}
			}
			yield break;
		}

		/// <summary>
		/// 必要レシピも含めたレシピ1つ
		/// </summary>
		public IEnumerator RequestGet(int food_id)
		{
			Dictionary<string, string> post = new Dictionary<string, string>();
			post.Add("food_id", food_id.ToString());
			HttpClient client = new HttpClient();
			yield return client.Execute(ServerConfig.recipeGetUrl, post);
			// A failed fetch sets Recipe to null.
			Recipe = client.GetResult<Recipes>();
		}

		/// <summary>
		/// 開催中のボーナスフードでユーザーが覚えているもの
		/// </summary>
		public IEnumerator RequestHasBonusFood()
		{
			List<FeatureBonusFood> owned = new List<FeatureBonusFood>();
			FeatureBonusFood[] bonusFoods = Global.FoodMasterService.getBonusFoods();
			if (bonusFoods != null) {
				foreach (FeatureBonusFood food in bonusFoods) {
					// A bonus food counts as owned when the user has a recipe for its foodId.
					if (Global.UserRecipeService.getUserRecipe(food.foodId) != null) {
						owned.Add(food);
					}
				}
			}
			HasBonusFood = new HasBonusFood(owned.ToArray());
			yield break;
		}

		/// <summary>
		/// レシピを習得する（ペコを払う）。失敗したらLearnedはnull
		/// </summary>
		public IEnumerator RequestLearned(int food_id)
		{
			// Cleared before sending, so an earlier success is not mistaken for this one.
			Learned = null;
			Dictionary<string, string> post = new Dictionary<string, string>();
			post.Add("food_id", food_id.ToString());
			HttpClient client = new HttpClient();
			yield return client.Execute(ServerConfig.recipeLearnedUrl, post);
			Learned = client.GetResult<LearnedResult>();
		}
	}
}
