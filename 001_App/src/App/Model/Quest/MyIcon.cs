namespace App.Model.Quest
{
	/// <summary>
	/// マイレストランに出すクエストのアイコン
	/// </summary>
	public class MyIcon : ModelBase
	{
		public string type;
		public string param;
	}
}
