/*
 * Tracks a running raid's target amount and server-side progress. It also adds up local damage not
 * yet on the server, so progress can be shown with or without it.
 */
namespace App.Model.Raid
{
	/// <summary>
	/// 開催中のレイド（グルメライター）
	/// </summary>
	public class Raid : ModelBase
	{
		public int raid_id;
		public string status;
		public int hp;				// 必要な調査量
		public int damage;			// サーバーで集計済みの調査量
		public int remainTime;		// 残り秒数
		public string loseMsg;		// 失敗した時のメッセージ

		// まだサーバーに反映されていない、この画面で与えた分
		protected int addDamage;

		public static RaidStatus getStatusByString(string status)
		{
			switch (status)
			{
				case "open":
					return RaidStatus.OPEN;
				case "clear":
					return RaidStatus.CLEAR;
				case "lose":
					return RaidStatus.LOSE;
				default:
					return RaidStatus.NONE;
			}
		}

		public RaidStatus getStatus()
		{
			return getStatusByString(status);
		}

		public void AddDamage(int damage)
		{
			// Nothing in this class resets the accumulated value.
			addDamage += damage;
		}

		// 進捗（0〜1）
		public float getProgress()
		{
			return Rate(damage);
		}

		public float getProgressWithAddDamage()
		{
			return Rate(damage + addDamage);
		}

		protected float Rate(int value)
		{
			if (hp <= 0)
			{
				return 0f;
			}
			// The result is clamped to 0..1. With hp 200, a value of 50 gives 0.25 and a value of
			// 250 gives 1. An hp of 0 or less returns 0 before dividing.
			return System.Math.Min(1f, System.Math.Max(0f, (float)value / hp));
		}
	}
}
