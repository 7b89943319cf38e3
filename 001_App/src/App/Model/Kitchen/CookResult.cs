/*
 * Cook response data: the resulting stove state and a peco amount.
 */
using App.Model.Floor;

namespace App.Model.Kitchen
{
	/// <summary>
	/// Cookのレスポンス
	/// </summary>
	public class CookResult : ModelBase
	{
		public Stove stove;
		public int peco;
	}
}
