/*
 * Describes a received present and decides whether the result dialog shows a button leading to the
 * item, and which localization key labels that button.
 */
namespace App.Model.Myrstn
{
	/// <summary>
	/// 受け取ったプレゼント
	/// </summary>
	public class PresentReceived : ModelBase
	{
		public string type;
		public int target_id;
		public string name;
		public int num;
		public string unit;		// 数の単位

		// 受け取った物を見に行くボタンを出すか（レシピ・インテリア・アバター）
		public bool IsButtonDisplay()
		{
			return type == "recipe" || type == "interior" || type == "avatar";
		}

		public string GetButtonLocalizeKey()
		{
			switch (type)
			{
				case "recipe":
					return "MyScene_PresentReceivedDialog_Button_Recipe";
				case "interior":
					return "MyScene_PresentReceivedDialog_Button_Interior";
				case "avatar":
					return "MyScene_PresentReceivedDialog_Button_Closet";
				default:
					// Any type without a button gets an empty key, matching IsButtonDisplay
					// returning false.
					return string.Empty;
			}
		}
	}
}
