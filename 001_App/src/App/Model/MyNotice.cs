/*
 * Holds one notice row and derives from it whether it is an operator info notice, whether it links
 * anywhere, and its icon sprite name.
 */
namespace App.Model
{
	/// <summary>
	/// お知らせ（通知一覧・運営からのお知らせ）
	/// </summary>
	public class MyNotice : ModelBase
	{
		public const string TYPE_INFO = "news";

		public int id;
		public string type;
		public string message;
		public string sub_message;
		public string body;
		public string image_url;
		public string path;			// 詳細から飛ぶ先
		public string ins_date;

		// 運営からのお知らせかどうか
		public bool IsInfo()
		{
			return type == TYPE_INFO;
		}

		public bool HasPath()
		{
			return !string.IsNullOrEmpty(path);
		}

		// 種類ごとのアイコン
		public string IconSprite()
		{
			// The name is built by concatenation, so a null type yields only the prefix.
			return "notice_icon_" + type;
		}
	}
}
