/*
 * Plain data model with two public string fields, content_id and rarity.
 */
namespace App.Model
{
	public class AvatarRarity : ModelBase
	{

        public AvatarRarity()
        {
        }

		// DB属性定義
		public string content_id;
		public string rarity;
	}

}
