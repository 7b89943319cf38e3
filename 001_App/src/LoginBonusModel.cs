using System.Collections.Generic;

/// <summary>
/// デイリー・固定ログインボーナスの情報（サーバーのログインボーナスAPIの答え）
/// </summary>
public class LoginBonusModel
{
	public int checkSpan;			// 次にサーバーへ聞くまでの秒数
	public bool isChangeDay;		// 日付が変わったか
	public DailyBonus dailyBonus;	// デイリーボーナス（なければ null）
	public FixedBonus fixedBonus;	// 固定ボーナス（なければ null）

	public class DailyBonus
	{
		public int targetDay;		// 今日が何日目か
		public string description;
		public List<Item> sheet;	// 各日の報酬
	}

	public class FixedBonus
	{
		public string imageUrl;
		public bool isGet;			// 受け取ったばかりか
	}

	// 1日分の報酬
	public class Item
	{
		public int day;
		public string itemType;		// "peco" / "exp" / "diamond" / "consume" / "avatar" / "interior" / "recipe"
		public int itemId;
	}

	/// <summary>
	/// デイリーボーナスの各日の報酬（日の順）
	/// </summary>
	public SortedDictionary<int, Item> GetSheetDailyBonus()
	{
		var sheet = new SortedDictionary<int, Item>();
		if (dailyBonus != null && dailyBonus.sheet != null)
		{
			foreach (Item item in dailyBonus.sheet)
			{
				sheet[item.day] = item;
			}
		}
		return sheet;
	}
}
