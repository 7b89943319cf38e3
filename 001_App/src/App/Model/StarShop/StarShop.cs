/*
 * Identifies one star shop by id, name and shop_type, and gives constants for the avatar, interior
 * and recipe shop types.
 */
namespace App.Model.StarShop
{
	/// <summary>
	/// スターショップ
	/// </summary>
	public class StarShop : ModelBase
	{
		public const string TYPE_AVATAR = "avatar";
		public const string TYPE_INTERIOR = "interior";
		public const string TYPE_RECIPE = "recipe";

		public int id;
		public string shop_type;
		public string name;
	}
}
