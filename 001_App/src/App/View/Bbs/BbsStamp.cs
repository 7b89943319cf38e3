namespace App.View.Bbs
{
	/// <summary>
	/// 掲示板のスタンプ
	/// </summary>
	public class BbsStamp
	{
		public int stamp_id;
	}
}
