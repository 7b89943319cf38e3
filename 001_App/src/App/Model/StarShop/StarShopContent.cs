/*
 * Base for star shop entries: item identity and bronze, silver and gold prices, which
 * StarCoin.CanPurchase compares and Purchase subtracts. Subclasses supply GetItem.
 */
namespace App.Model.StarShop
{
	public abstract class StarShopContent : ModelBase
	{
		public int star_shop_id;
		public int content_index;
		public int item_id;
		public string item_type;
		public int bronze;
		public int silver;
		public int gold;

		public class Item
		{
			public string name;
			public string comment;
			public string category;
			public string type;
		}

		public abstract Item GetItem();
	}
}
