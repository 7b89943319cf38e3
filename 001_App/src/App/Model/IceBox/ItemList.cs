/*
 * ItemList holds the player's ice box: its stored items, box level and total count. Capacity and
 * next-level costs are read from the level table in Global.IceBoxService.master for the current
 * level or the one above. recipesItems turns the items into recipe objects once and caches them,
 * each linked back to its item. CreateFilteredList filters that cached list by category and sorts
 * a fresh copy. CreateRecipePanelList builds a parallel list for the team's recipe panel. Detail
 * is a separate small record.
 */
using System.Collections.Generic;

namespace App.Model.IceBox
{
	/// <summary>
	/// アイスボックス
	/// </summary>
	public class ItemList : ModelBase
	{
		// member変数
		public List<Item>							items;			//	アイテムリスト
		/// <summary>
		/// Built on the first read of recipesItems; nothing in this class clears it, so it reflects
		/// items as they were at that moment.
		/// </summary>
		protected List<Recipe.Recipes>	_recipesItems;  //  レシピに変換したリスト
		public int													level;			//	ボックスレベル
		public int 													totalNum;		//	アイテム数合計

		/// <summary>
		/// アイスボックスを食材をレシピリストに変換
		/// </summary>
		public List<Recipe.Recipes> recipesItems{
			get{
				if( _recipesItems == null ){
					_recipesItems = new List<Recipe.Recipes>();
					// Each item's recipes object gets its icebox back-reference set before being
					// added, which is how the filters below reach item counts through
					// recipe.icebox.
					foreach( var item in items ){
						Model.Recipe.Recipes recipe = item.recipes;
						recipe.icebox = item;
						_recipesItems.Add( recipe );
					}
				}
				return _recipesItems;
			}
		}

		/// <summary>
		/// 最大保持数
		/// </summary>
		public int maxStoreNum{
			get{
				return master.num;
			}
		}

		/// <summary>
		/// 次のLVの最大保持数
		/// </summary>
		public int nextMaxStoreNum{
			get{
				// Reads the level-table row for level + 1, e.g. level 3 gives the level-4 row's
				// capacity.
				return Global.IceBoxService.master.Get( level + 1 ).num;
			}
		}
		
		/// <summary>
		/// 空いているスペース
		/// </summary>
		public int vacancyStoreNum{
			get{
				// Free slots at the current level: capacity 100 and totalNum 85 give 15; the
				// result goes negative if totalNum exceeds capacity.
				return master.num - totalNum;
			}
		}

		/// <summary>
		/// 次のLVに必要なペコ
		/// </summary>
		public int nextNeedPeco{
			get{
				return Global.IceBoxService.master.Get( level + 1 ).needPeco;
			}
		}

		/// <summary>
		/// 次のLVに必要なチケット
		/// </summary>
		public int nextNeedTicket{
			get{
				return Global.IceBoxService.master.Get( level + 1 ).needTicketNum;
			}
		}

		/// <summary>
		/// 次のLVに必要な数（ペコか、チケットか）
		/// </summary>
		public int nextNeedNum{
			get{
				MasterItem nextMaster = Global.IceBoxService.master.Get( level + 1 );
				// Ticket cost is chosen only when both a ticket id and a ticket count are
				// positive; otherwise the peco cost is returned, matching the choice in
				// nextNeedType.
				if ( nextMaster.needTicketId > 0 && nextMaster.needTicketNum > 0 ) {
					return nextMaster.needTicketNum;
				}
				return nextMaster.needPeco;
			}
		}

		/// <summary>
		/// 次のLVに必要な消費アイテム種別（ペコか、チケットか）
		/// </summary>
		public App.Util.CommonEnum.Category nextNeedType{
			get{
				MasterItem nextMaster = Global.IceBoxService.master.Get( level + 1 );
				if ( nextMaster.needTicketId > 0 && nextMaster.needTicketNum > 0 ) {
					return App.Util.CommonEnum.Category.Consumption_IceBoxTicket;
				}
				return App.Util.CommonEnum.Category.Consumption_Peco;
			}
		}

		/// <summary>
		/// 現在のLVでレベルアップ可能かどうか(チケット)
		/// </summary>
		public bool hasNeedTicketNum{
			get{
				MasterItem nextMaster = Global.IceBoxService.master.Get( level + 1 );
				// Delegates to the next-level row, which returns true when that row needs no
				// ticket (id 0 or less).
				return nextMaster.CanLevelUpNeedTicket();
			}
		}
		
		/// <summary>
		/// 不足しているレベルアップ消費アイテム数(チケット)
		/// </summary>
		public int shortNeedTicketNum{
			get{
				MasterItem nextMaster = Global.IceBoxService.master.Get( level + 1 );
				return nextMaster.ShortLevelUpNeedTicket();
			}
		}

		/// <summary>
		/// マスター
		/// </summary>
		public MasterItem master{
			get{
				return Global.IceBoxService.master.Get( level );
			}
		}


		/// <summary>
		/// 指定したIDを取得
		/// </summary>
		/// <param name="itemId">Item identifier.</param>
		public Item Get(int itemId) {
			// Returns null when no item has that id.
			return items.Find( x => x.itemId == itemId );
		}

		/// <summary>
		/// レシピ用のリストを作成
		/// </summary>
		/// <returns>レシピパネルリスト.</returns>
		public List<Model.Recipe.Recipes> CreateRecipePanelList(){
			var list = new List<Model.Recipe.Recipes>();

			// One entry per recipe panel slot, in panel order; a food not in the box gets a new
			// Item carrying only its id, so the panel still lists it.
			foreach( var recipe in Global.CastleTeamService.recipePanel ){
				Model.IceBox.Item item = Get( recipe.foodId );
				if( item == null ){
					item = new IceBox.Item();
					item.itemId = recipe.foodId;
				}
				// Sets the back-reference for every entry, including the placeholder items just
				// created.
				item.recipes.icebox = item;
				list.Add( item.recipes );
			}

			return list;
		}

		/// <summary>
		/// 不足しているレシピの個数を取得
		/// </summary>
		/// <returns>不足数</returns>
		/// <param name="num">目的の個数</param>
		public int ShortStoreNum( int num ){
			// A positive result is how many more slots num items need: 20 wanted with 15 free
			// gives 5; zero or less means they fit.
			return num - vacancyStoreNum;
		}

		/// <summary>
		/// フィルタされたリストを作成
		/// </summary>
		/// <returns>The filtered list.</returns>
		/// <param name="category">Category.</param>
		/// <param name="sort">Sort.</param>
		public List<Model.Recipe.Recipes> CreateFilteredList( int category, int sort ){
			var list = new List<Model.Recipe.Recipes>();

			// Bonus foods are fetched only for the bonus category; other categories leave this
			// null and never read it.
			var bonusFoods = category == (int)Model.Kitchen.TeamCategory.BONUS ? Global.FoodMasterService.getBonusFoods() : null;
			//ボーナスカテゴリは、ボーナス情報を持ってなければすぐ抜ける
			bool hasBonus = category == (int)Model.Kitchen.TeamCategory.BONUS && bonusFoods != null && bonusFoods.Length > 0 ? true : false;

			// Starts true and becomes false only when the serve category is requested and some
			// table's IsFree returns true.
			bool hasFreeTable = true;
			if( category == (int)Model.Kitchen.TeamCategory.SERVE ){
				foreach(var table in Global.UserService.OwnUser.tables){
					if( table.IsFree() ){
						hasFreeTable = false;
						break;
					}
				}
			}

			// Category 0 passes every recipe with a nonzero count; plain categories other than
			// bonus and serve must equal recipe.food.category.
			foreach( var recipe in recipesItems ){
				if( recipe.icebox.GetNum() == 0 ) {
					continue;
				}
				// The bonus category keeps only recipes whose food_id appears among the bonus
				// foods; with no bonus data every recipe is skipped.
				if( category == (int)Model.Kitchen.TeamCategory.BONUS ){
					//ボーナスなしカテゴリは、ボーナス情報を持ってなければ、次へ
					if( !hasBonus ){
						continue;
					}
					//ボーナスなら
					var hasFood = System.Linq.Enumerable.Any( bonusFoods, food => food.foodId == recipe.food_id );
					if( !hasFood ){
						continue;
					}
				}else if( category == (int)Model.Kitchen.TeamCategory.SERVE ){
					// In the serve category a recipe is skipped only when the flag is still true
					// and its item's CanServe returns false.
					if( hasFreeTable && !recipe.icebox.CanServe() ){
						//提供できる料理がない(テーブルが埋まってる)
						continue;
					}
				}else if( category != 0 && recipe.food.category != category ) {
					//カテゴリ不一致
					continue;
				}

				list.Add( recipe );
			}

			// Sorting is in place on the new list, so the cached recipesItems order is left
			// unchanged.
			Model.Recipe.Recipes.StableSort( list , sort );

			return list;
		}

		/// <summary>
		/// 現在レベルのためのアイテムがレベルアップ可能かどうか
		/// ただし、最大レベルだった場合falseを返却する。
		/// </summary>
		public bool CanLevelUp(){
			// When GetNext gives null, false is returned without asking any row.
			MasterItem nextMaster = Global.IceBoxService.master.GetNext( level );
			if ( nextMaster == null ) {
				return false;
			}
			return nextMaster.CanLevelUp();
		}

		/// <summary>
		/// 保存可能かどうか
		/// </summary>
		/// <returns><c>true</c>, if store was caned, <c>false</c> otherwise.</returns>
		public bool CanStore( int num ){
			// Fits when the new total stays at or below capacity: capacity 100, totalNum 95 and
			// num 5 give true; num 6 gives false.
			return maxStoreNum >= ( totalNum + num );
		}
	}

	/// <summary>
	/// Standalone data record with two rate fields and a dish count.
	/// </summary>
	public class Detail : ModelBase {
		public int normalRate; // 	模様無し食材
		public int featureRate; // 	模様付き食材
		public int num;			// 	料理の数
	}
}
