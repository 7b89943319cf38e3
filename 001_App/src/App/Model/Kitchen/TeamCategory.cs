namespace App.Model.Kitchen
{
	/// <summary>
	/// アイスボックス一覧の絞り込みカテゴリ（レシピ一覧のカテゴリキーと同じ値）
	/// </summary>
	public enum TeamCategory
	{
		BONUS = 92,
		SERVE = 94,
	}
}
