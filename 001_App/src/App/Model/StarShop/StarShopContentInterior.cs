/*
 * Interior entry whose GetItem returns its item field typed as the shared base Item.
 */
namespace App.Model.StarShop {
	/// <summary>
	/// スターショップインテリアコンテンツクラス
	/// </summary>
	public class StarShopContentInterior : StarShopContent
	{
		public InteriorItem item;

		public class InteriorItem : Item
		{
		}

		public override Item GetItem()
		{
			return this.item;
		}
	}
}
