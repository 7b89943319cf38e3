/*
 * Keeps the recipes the player has learned and turns them into display records by merging each
 * user entry with food master data. RequestUserRecipe replaces the learned list from the server
 * and rebuilds a food_id lookup dictionary. learningRecipe and the update methods then change
 * those same objects in place. getListByBook filters and sorts the learned list for the cook book,
 * while createRecipes builds one record and createRecipesList and createRecipesAddRequiredRecipes
 * build on it. The list and dictionary must hold the same entries, because display lists read the
 * list and lookups read the dictionary.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using App.Model;
using App.UnityWrap;

namespace App.Service
{

	/// <summary>
	/// ユーザーのレシピサービス
	/// </summary>
	public class UserRecipeService
	{
		/// <summary>
		/// The order of this list is the order getListByBook walks, and it is what the book shows
		/// when no sort is applied.
		/// </summary>
		protected List<UserRecipe> m_listUserRecipe = new List<UserRecipe>();
		/// <summary>
		/// Keyed by food_id; every method that adds to the list also adds here, and
		/// resettingUserRecipeDictionary rebuilds it from the list.
		/// </summary>
		protected Dictionary<int, UserRecipe> m_dicUserRecipe = new Dictionary<int, UserRecipe>(); // ユーザーが覚えているレシピデータ

		/// <summary>
		/// ユーザーレシピを取得する
		/// </summary>
		public IEnumerator RequestUserRecipe()
		{
			// API実行中のダイアログ表示用キューに１つ追加
			AppInitialize.apiWaitQueue.Enqueue("1");

			string url = "/user/recipe";
			HttpClient client = new HttpClient ();
			// The queue is shared, so Dequeue below removes one entry whichever request added it.
			// It runs before the result is checked, so a failed request also removes its entry.
			yield return client.Execute (url);

			// API実行中のダイアログ表示用キューから削除
			AppInitialize.apiWaitQueue.Dequeue();

			ResponseUserRecipe response = client.GetResult<ResponseUserRecipe> ();
			if (response != null) {
				// リストに保存
				m_listUserRecipe = response.recipe;

				resettingUserRecipeDictionary ();
			} else {

				// On a null result the previous list and dictionary stay as they were.
				yield break;
			}
		}

		// ユーザーのレシピ辞書を再設定
		public void resettingUserRecipeDictionary()
		{
			// A new dictionary is built so that entries dropped from the list disappear. Add
			// throws on a repeated key, so the list must hold each food_id once.
			m_dicUserRecipe = new Dictionary<int, UserRecipe> ();
			foreach (UserRecipe recipe in m_listUserRecipe) {
				m_dicUserRecipe.Add (recipe.food_id, recipe);
			}
		}


		// ユーザーのレシピ辞書に設定
		public void addUserRecipeDictionary(UserRecipe newRecipe)
		{


			// A repeated food_id is ignored and the first stored object is kept; the list is not
			// touched here.
			if (!m_dicUserRecipe.ContainsKey (newRecipe.food_id)) {

				m_dicUserRecipe.Add (newRecipe.food_id, newRecipe);
			}
		}

		// ユーザーのレシピデータを取得する
		public UserRecipe getUserRecipe(int food_id)
		{
			if (m_dicUserRecipe.ContainsKey (food_id)) {

				return m_dicUserRecipe [food_id];
			}
			return null;
		}

		// レシピを習得する
		public void learningRecipe(int food_id)
		{
			// Known recipes are left alone, so calling this twice adds one entry; the new entry
			// goes into both the list and the dictionary.
			if (getUserRecipe (food_id) == null) {
				UserRecipe addResipe = new UserRecipe();
				addResipe.createUserRecipe (food_id);
				
				m_listUserRecipe.Add (addResipe);
				addUserRecipeDictionary (addResipe);
			}
		}
		// 料理した事でレシピのパラメータを更新する
		public void updateRecipeCookTime(int food_id) {
			UserRecipe recipe = getUserRecipe (food_id);
			
			if (recipe != null)
			{
				// Stored as text in local time, in year-month-day hour:minute:second form.
				recipe.last_cook_date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			}
		}
		
		// 料理した事でレシピのパラメータを更新する
		public void updateRecipeExp(int food_id, bool isLevelUp, int addExp) {
			UserRecipe recipe = getUserRecipe (food_id);

			if (recipe != null) {

				// Example: level 3, cook_num 10, isLevelUp true and addExp 2 give level 4 and
				// cook_num 12; cook_num is not reset on level up.
				if(isLevelUp)
				{
					recipe.level ++;
				}
				recipe.cook_num += addExp;
			}
		}

		// 料理本で使用する一覧の作成
		public List<Model.Recipe.Recipes> getListByBook(int category, int sort)
		{
			List <Model.Recipe.Recipes> ret = new List <Model.Recipe.Recipes> ();

			// カテゴリ92(ボーナスフード)の場合はIDを取得しておく
			Model.Feature.FeatureBonusFood[] bonusFoods = null;
			bool isBonusFoodOpen = false;
			if(category == 92)
			{
				// Bonus foods are fetched once here and reused for every recipe in the loop. A
				// null or empty array makes isBonusFoodOpen false, so category 92 then returns an
				// empty list.
				bonusFoods = Global.FoodMasterService.getBonusFoods();
				isBonusFoodOpen = (bonusFoods != null) && ( bonusFoods.Length > 0 );
			}

			foreach(UserRecipe recipe in m_listUserRecipe)
			{
				// 食事のデータを取得する
				Model.Master.FoodMaster foodData = Global.FoodMasterService.getFoodData(recipe.food_id);
				// Recipes with no master data are left out for every category.
				if(foodData == null)
				{
					// 食事のデータが取れなかったため継続する
					continue;
				}

				// カテゴリ指定
				if(category == 92)
				{
					// ボーナスフードの場合
					if(!isBonusFoodOpen)
					{
						// 開催中でない場合
						continue;
					}
					// 開催中のボーナスフードに存在しているかを確認する
					bool isBonusFoodExists = bonusFoods.Any((Model.Feature.FeatureBonusFood food) => { return food.foodId == recipe.food_id; });
					if(!isBonusFoodExists)
					{
						// 開催中リストにない場合
						continue;
					}
				}
				// カテゴリ最上位 * [0] は指定しない
				else if(category != 0 && foodData.category != category)
				{
					continue;
				}
				
				Model.Recipe.Recipes recipeEx = createRecipes(recipe.food_id);
				ret.Add (recipeEx);
				
			}


			// ソート (expaxtの場合はソートしない)
			if(sort != 14)
			{
				Model.Recipe.Recipes.StableSort(ret, sort);
			}
		
			return ret;
		}

		// IDリストから料理割り出し。
		public List <Model.Recipe.Recipes> createRecipesList(List <int> food_ids)
		{
			List <Model.Recipe.Recipes> ret = new List <Model.Recipe.Recipes> ();
			// The output follows the order of food_ids. Ids with no master data are dropped, so
			// the result can be shorter, while ids the user has not learned still appear with
			// is_learned false.
			foreach(var food_id in food_ids)
			{
				Model.Recipe.Recipes recipeEx = createRecipes(food_id);
				if(recipeEx != null)
				{
					ret.Add(recipeEx);
				}
			}
			return ret;
		}

		// データがあればレシピデータ作って返す
		public Model.Recipe.Recipes createRecipes(int food_id)
		{
			bool is_learned = true;
			UserRecipe recipe =  getUserRecipe(food_id);
			if(recipe == null)
			{
				// 未所持の場合はダミーデータを設定する
				recipe = new UserRecipe();
				// A recipe the user lacks gets a dummy entry so that level, cook_num and isNew
				// still have values; is_learned is cleared to mark it.
				recipe.createDummyRecipe(food_id);
				is_learned = false;
			}
			

			Model.Master.FoodMaster master = Global.FoodMasterService.getFoodData(food_id);
			// Missing master data returns null even for a learned recipe, so callers must check
			// the result.
			if( master == null )
			{
				// マスターデータがない場合はそのmaster_idは飛ばす
				return null;
			}
			
			// レシピリストを作成
			Model.Recipe.Recipes ret = new Model.Recipe.Recipes ();
			ret.food_id = food_id;
			ret.level = recipe.level;
			ret.max_level = master.getMaxLevel();
			ret.num = master.num;
			ret.cook_num = recipe.cook_num;
			ret.last_cook_date = recipe.last_cook_date;
			ret.cook_time		= master.getCookTime(ret.level);
			ret.food_number		= master.food_disp_id;
			// At max level the gauge is shown full: exp equals next_exp, and both are set from the
			// start cook count of that level instead of the stored cook_num.
			if( ret.level == master.getMaxLevel() )
			{
				// 初アップデートを行う前に、ひよこ等大量にレシピを持っていたユーザーが居るので
				// cook_numがゼロになる場合があります。そのためMASTERは格納されていない値を真に
				ret.is_master = true;
				ret.next_exp = master.getLevelStartCookNum(ret.level);
				ret.exp = ret.next_exp;
			}
			else
			{
				ret.is_master = false;
				// Below max level, exp is the raw cook_num and next_exp is the target for the next
				// level.
				ret.next_exp = master.getNextLevelExp(ret.level);
				ret.exp = ret.cook_num;
			}
			
			// The casts drop any fractional part of cost and price.
			ret.cost			= (int)master.getCost(ret.level);
			ret.price			= (int)master.getPrice(ret.level);
			ret.is_new			= recipe.isNew();
			ret.is_learned		= is_learned;
			// is_lock is the inverse of isMasterRequiredRecipes.
			ret.is_lock			= !master.isMasterRequiredRecipes(); // MSPO-5238　マスター条件を満たして居れば解除したように見せる
			ret.food			= new Model.Food();
			
			ret.food.food_id = food_id;
			ret.food.name = master.name;
			ret.food.rank = master.rank;
			ret.food.category = master.category;
			ret.food.learning_type = master.learning_type;
			ret.food.peco = master.peco;
			ret.food.unlock_level = master.unlock_level;		// アンロックレベル保存
			ret.food.comment = master.comment;					// 4月16日追加：コメント
			ret.food.learning_exp = master.getNumExpByRecipeGet();		// 4月29日追加：習得時の獲得経経験値
			ret.food.category_name	= master.category_name;
			
			// Always null here; createRecipesAddRequiredRecipes fills it in.
			ret.required_recipes	= null;
			
			return ret;
		}

		// 必要レシピ含めたデータを作る
		public Model.Recipe.Recipes createRecipesAddRequiredRecipes(int food_id)
		{
			Model.Master.FoodMaster master = Global.FoodMasterService.getFoodData(food_id);
			if( master == null )
			{
				// マスターデータがない場合はそのmaster_idは飛ばす
				return null;
			}

			// The master check above has already returned for missing data, and createRecipes
			// repeats that check on the same food_id.
			Model.Recipe.Recipes ret = createRecipes(food_id);


			// 必要レシピを調べる
			List<int> requiredRecipes = master.getRequiredFoodIds();

			// 必要レシピを取得しておく
			List <Model.Recipe.Recipes> retRequiredList = new List<Model.Recipe.Recipes>();
			// Required ids with no master data are skipped, so two required ids where one lacks
			// master data give a one-entry list.
			foreach (int recipe_id in requiredRecipes)
			{
				// 必要レシピを作る(もし、必要レシピが自分自身だった場合は内容が上書きされる)
				Model.Recipe.Recipes ret2 = createRecipes(recipe_id);
				
				if(ret2 != null)
				{
					retRequiredList.Add(ret2);
				}
			}

			// 設定
			ret.required_recipes = retRequiredList;

			return ret;
		}

		/// <summary>
		/// Response shape read by GetResult: one recipe list that replaces m_listUserRecipe.
		/// </summary>
		protected class ResponseUserRecipe
		{
			public List<UserRecipe> recipe;
		}
	}
}
