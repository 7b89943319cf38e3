namespace App.Model.Myrstn
{
	/// <summary>
	/// バナー。type と path で遷移先を決める
	/// </summary>
	public class Banner : ModelBase
	{
		public string image_url;
		public string type;
		public string path;
	}
}
