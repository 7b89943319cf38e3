namespace App.Model.Promotion
{
	/// <summary>
	/// マイレストランで出すお知らせ（プロモーション）。view_type と view で飛び先を決める
	/// </summary>
	public class Promotion : ModelBase
	{
		public int id;
		public string title;
		public string body;
		public string image_url;
		public string view_type;			// "dialog" / "webview" / ...
		public string view;					// 飛び先（"Scene/Gacha" など）
		public int backgroundBarWidth;		// 帯の幅
	}
}
