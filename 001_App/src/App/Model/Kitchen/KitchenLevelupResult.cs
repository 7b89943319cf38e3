/*
 * Level-up response data: the resulting stove state and a peco amount.
 */
using App.Model.Floor;

namespace App.Model.Kitchen
{
	/// <summary>
	/// KitchenLevelのレスポンス
	/// </summary>
	public class KitchenLevelupResult : ModelBase
	{
		public Stove stove;
		public int peco;
	}
}
