/*
 * Holds one stamp group's id and its stamps, filled when the stamp reply is parsed.
 */
namespace App.View.Bbs
{
	/// <summary>
	/// 掲示板のスタンプのグループ（スタンプピッカーのカテゴリ）
	/// </summary>
	public class BbsStampGroup
	{
		public int group_id;
		public BbsStamp[] stamps;
	}
}
