/*
 * Values are explicit and not consecutive, and StableSort casts incoming ints to them. Any other
 * int takes the default food_number order.
 */
namespace App.Model.Recipe
{
	/// <summary>
	/// レシピ一覧の並び順。値はレシピ一覧の並び替えダイアログのキー（RecipeSelectDialog_Order_*）と同じ
	/// </summary>
	public enum Sort
	{
		Old = 2,
		New = 3,
		HighLevel = 4,
		LowLevel = 5,
		Recent = 6,
		LongTime = 7,
		ShortTime = 8,
		HighRank = 9,
		LowRank = 10,
		Acquisition = 13,
		Swap = 14,			// 図鑑番号順（並べ替えない）
		IceBoxHighNum = 15,
		IceBoxLowNum = 16,
	}
}
