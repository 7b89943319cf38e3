/*
 * Avatar entry whose GetItem returns its item field typed as the shared base Item.
 */
namespace App.Model.StarShop {
	/// <summary>
	/// スターショップアバターコンテンツクラス
	/// </summary>
	public class StarShopContentAvatar : StarShopContent
	{
		public AvatarItem item;

		public class AvatarItem : Item {
		}

		public override Item GetItem()
		{
			return this.item;
		}
	}
}
