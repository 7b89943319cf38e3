namespace App.Domain
{
	/// <summary>
	/// レシピ一覧のカテゴリ。値は Food.category（1〜7）とその上の絞り込み用の値
	/// </summary>
	public enum RecipeCategory
	{
		ALL = 0,
		Bonus = 92,
	}
}
