namespace App.Model.Recipe
{
	/// <summary>
	/// 並び替えの種類（値は Sort と同じ）
	/// </summary>
	public enum SortType
	{
		Level = Sort.HighLevel,
	}
}
