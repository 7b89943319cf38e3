/*
 * Describes one exchange offer: its points cost, coin type and coin count, plus a confirmation
 * prompt built from its name.
 */
namespace App.Model.StarCoin {
	/// <summary>
	/// スターコイン交換対象
	/// </summary>
	public class StarCoinExchange : ModelBase {
		public int id;
		public string type;
		public string name;
		public int point;
		public int coin;
		
		public string GetConfirmText() {
			return string.Format("{0} buy?", name);
		}
	}
}
