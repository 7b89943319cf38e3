namespace App.Model.Quest
{
	/// <summary>
	/// マイレストランに出すクエストのアイコン
	/// </summary>
	public class MyIcon : ModelBase
	{
		public int type;			// 0: ストーリー 1: デイリー
		public object param;

		public MyIcon(int type)
		{
			this.type = type;
		}
	}
}
