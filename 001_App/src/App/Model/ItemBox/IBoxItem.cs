/*
 * IBoxItem is one item-box entry with server fields plus UI state, and it classifies itself by the
 * first character of its category code. Its static helpers sort a list newest-first. StableSort
 * picks a comparison from the first item's category. MergeSort runs a top-down merge over an array
 * copy and writes it back, so equal items keep their order. IBoxItemConsume is a separate
 * consumable record with a count check.
 */
using System;
using System.Collections.Generic;

namespace App.Model.ItemBox
{
	public class IBoxItem : ModelBase
	{
		public string item_id;
		public int num;
		public string type; // 種別コード
		public Object opt_params;	// オプションパラメータ
		public string name;
		public string category; // カテゴリコード
		public string comment;
		public string image_url;
		public DateTime ins_date;
		public bool is_using;
		public int reverse;  // 反転を許すか
		
		// UI管理用のパラメータ
		public int num_equip;      // 使用数
		public bool selected; 	    // 選択状態

		/*****************************************************************
		 * IDから日本語表示カテゴリ名を取得する
		 *****************************************************************/
		protected Dictionary<string, string>  categoryTexts = new Dictionary<string, string> { { "2", "アバター" }, { "3", "インテリア" } };
		
		public string getCategoryText()
		{
			// Only the first character of category is used; an empty category makes Substring
			// throw.
			string key = this.category.Substring(0,1);
			if( this.categoryTexts.ContainsKey( key ) )
				return this.categoryTexts [key];
			else
				return String.Empty;
		}

		/*****************************************************************
		 * インテリアアイテムであるか。
		 *****************************************************************/
		public bool isInterior()
		{
			return ( this.category.Substring(0,1) == "3" )? true: false;
		}
		/*****************************************************************
		 * インテリアアイテムで可動仕切りの非可動物であるか。
		 *****************************************************************/
		public bool isInteriorUnmovable()
		{
			// Checks the same two type codes as RoomItem's unmovable list, but only for categories
			// starting with 3.
			return ( this.isInterior() && ( this.type == "30101" || this.type == "30102" ) )? true: false;
		}



		/*****************************************************************
		 * 比較関数
		 *****************************************************************/
		public static int DateTimeSort(string date1, string date2)
		{
			// Unparseable dates sort before parseable ones and two unparseable dates tie, e.g.
			// (valid, junk) gives 1 and (junk, junk) gives 0.
			DateTime dt1;
			if ( DateTime.TryParse(date1, out dt1) ) {
				DateTime dt2;
				if( DateTime.TryParse(date2, out dt2) ) {
					return DateTime.Compare(dt1, dt2);
				} else {
					return 1;
				}
			} else {
				DateTime dt2;
				if( DateTime.TryParse(date2, out dt2) ) {
					return -1;
				} else {
					return 0;
				}
			}
		}

		public static int getInsDateTimeSubSecondsForAvatar(int food_id1, int food_id2)
		{
			UserCloset userCloset1 = Global.UserClosetService.GetUserCloset(food_id1);
			UserCloset userCloset2 = Global.UserClosetService.GetUserCloset(food_id2);
			// Orders by the ins_date strings of the user's closet records for the two ids.
			return DateTimeSort(userCloset1.ins_date, userCloset2.ins_date);
		}
		public static int getInsDateTimeSubSecondsForInterior(int food_id1, int food_id2)
		{
			// Always 0, so every pair ties and the stable merge keeps interior items in their
			// input order.
			return 0;
		}

		/*****************************************************************
		 * 比較関数（降順）
		 *****************************************************************/
		public static int ComparisonSORT_DATE_DESC_AVATAR(IBoxItem a, IBoxItem b)
		{
			// Arguments are passed as b then a, which turns the ascending date compare into
			// newest-first.
			return getInsDateTimeSubSecondsForAvatar(int.Parse(b.item_id), int.Parse(a.item_id));
		}
		public static int ComparisonSORT_DATE_DESC_INTERIOR(IBoxItem a, IBoxItem b)
		{
			return getInsDateTimeSubSecondsForInterior(int.Parse(b.item_id), int.Parse(a.item_id));
		}

		public static Comparison<IBoxItem> GetComparison(string categoryKey)
		{
			if (categoryKey == "2") {
				return ComparisonSORT_DATE_DESC_AVATAR;
			} 
			if (categoryKey == "3") {
				return ComparisonSORT_DATE_DESC_INTERIOR;
			} 
			// Other keys give null, and StableSort then leaves the list untouched.
			return null;
		}

		public static void StableSort(List<IBoxItem> list)
		{
			if (0 < list.Count) {
				// The whole list is ordered by the first item's category key, so mixed categories
				// all get that one comparison.
				string key = list[0].category.Substring(0, 1);
				Comparison<IBoxItem> comparison = GetComparison( key );
				if ( comparison != null ) {
					MergeSort(list, comparison );
				}
			}
		}
		
		public static void MergeSort(List<IBoxItem> list, Comparison<IBoxItem> comparison)
		{
			// Sorts a copy, then writes it back element by element so the caller's list object is
			// reordered in place.
			IBoxItem[] array = list.ToArray();
			Merge(array, 0, array.Length - 1, comparison);
			for (int i = 0; i < array.Length; ++i) {
				list[i] = array[i];
			}
		}
		
		public static void Merge(IBoxItem[] input, int left, int right, Comparison<IBoxItem> comparison)
		{
			if (left < right) {
				// Splits the inclusive range at mid, e.g. 0..4 gives 0..2 and 3..4.
				int mid = (left + right) / 2;
				Merge(input, left, mid, comparison);
				Merge(input, mid + 1, right, comparison);
				
				IBoxItem[] leftArray = new IBoxItem[mid - left + 1];
				IBoxItem[] rightArray = new IBoxItem[right - mid];
				Array.Copy(input, left, leftArray, 0, mid - left + 1);
				Array.Copy(input, mid + 1, rightArray, 0, right - mid);
				
				int i = 0;
				int j = 0;
				for (int k = left; k < right + 1; ++k) {
					if (i == leftArray.Length) {
						input[k] = rightArray[j];
						++j;
					} else if (j == rightArray.Length) {
						input[k] = leftArray[i];
						++i;
					} else if (comparison(leftArray[i], rightArray[j]) <= 0) {
						input[k] = leftArray[i];
						++i;
					} else {
						input[k] = rightArray[j];
						++j;
					}
				}
			}
		}
	}

	public class IBoxItemConsume : ModelBase
	{
		public int item_id;
		public int num;
		public string type; // 種別
		public string item_type; // 元所属アイテムタイプ
		public int opt_params;	// オプションパラメータ
		public string name;
		public int category; // カテゴリコード
		public string comment;
		public string image_url;

		/// <summary>
		/// アイテムの所持数が0以下かそれ以上か
		/// trueの場合、1以上
		/// </summary>
		public bool HasItem {
			get {
				// Zero or negative counts report false.
				return num > 0;
			}
		}
	}
}
