/*
 * Describes a lottery box result: whether a draw exists and what it awards, with helpers that
 * classify the reward by its item_type string.
 */
namespace App.Model.Myrstn
{
	/// <summary>
	/// おみくじ（ラッキーボックス）の中身
	/// </summary>
	public class LuckyBox : ModelBase
	{
		public const string ITEM_TYPE_PECO = "peco";
		public const string ITEM_TYPE_DIAMOND = "diamond";
		public const string ITEM_TYPE_AVATAR = "avatar";
		public const string ITEM_TYPE_INTERIOR = "interior";

		public bool exist;			// 引けるおみくじがあるか
		public string box_type;
		public string item_type;
		public string id;			// item_id
		public int num;
		public string image_url;
		public string commnet;		// アイテム名

		public bool isPeco() { return item_type == ITEM_TYPE_PECO; }
		public bool isDiamond() { return item_type == ITEM_TYPE_DIAMOND; }
		public bool isAvatar() { return item_type == ITEM_TYPE_AVATAR; }
		public bool isInterior() { return item_type == ITEM_TYPE_INTERIOR; }

		// ペコ・ダイヤ以外のもの
		public bool isItem()
		{
			// Also true when item_type is null or any value outside the four constants, since only
			// peco and diamond are excluded.
			return !isPeco() && !isDiamond();
		}
	}
}
