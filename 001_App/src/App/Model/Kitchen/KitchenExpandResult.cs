/*
 * Expand response data: the resulting stove state and a peco amount.
 */
using App.Model.Floor;

namespace App.Model.Kitchen
{
	/// <summary>
	/// Expandのレスポンス
	/// </summary>
	public class KitchenExpandResult : ModelBase
	{
		public Stove stove;
		public int peco;
	}
}
