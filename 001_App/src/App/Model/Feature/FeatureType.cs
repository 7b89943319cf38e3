namespace App.Model.Feature
{
	/// <summary>
	/// イベントの種類（サーバーの type は "recipe" / "raid" / "castle"）
	/// </summary>
	public enum FeatureType
	{
		recipe,
		raid,
		castle,
	}
}
