namespace App.Model.Myrstn
{
	/// <summary>
	/// スタートダッシュボーナス
	/// </summary>
	public class Startdash : ModelBase
	{
		public string image_url;
		public bool is_last;		// 最終日か
	}
}
