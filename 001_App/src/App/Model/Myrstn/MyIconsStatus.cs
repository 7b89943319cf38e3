/*
 * Builds the badge, effect and visibility state of each menu icon on the restaurant screen from
 * the restaurant data and quest status. It then sums them into the menu-opening icon.
 */
namespace App.Model.Myrstn
{
	/// <summary>
	/// マイレストラン画面のメニューアイコンの状態（バッジ数・エフェクト・表示）
	/// </summary>
	public class MyIconsStatus
	{
		public class Status
		{
			public int badgeNum;		// バッジの数（おつかいはクエストの状態）
			public bool isActice;		// エフェクトを出すか
			public bool isShow;			// アイコンを出すか

			public static Status Create(int badgeNum)
			{
				Status status = new Status();
				status.badgeNum = badgeNum;
				// The effect is on exactly when the count is above zero, and every new Status
				// starts shown.
				status.isActice = badgeNum > 0;
				status.isShow = true;
				return status;
			}
		}

		public Status total;			// メニューを開くアイコン（どれかに知らせがあれば「!」）
		public Status quest;
		public Status bbs;
		public Status present;
		public Status thanksLetter;
		public Status banner;
		public Status loginDailyBonus;

		public static MyIconsStatus Create(Myrstn myrstn, int questStatus)
		{
			MyIconsStatus icons = new MyIconsStatus();
			// The raw quest status becomes badgeNum, so isActice is true for any status above
			// zero.
			icons.quest = Status.Create(questStatus);
			icons.bbs = Status.Create(myrstn.num_unread_bbs);
			icons.present = Status.Create(myrstn.num_present);
			icons.thanksLetter = Status.Create(myrstn.thanksletter_status == null ? 0 : myrstn.thanksletter_status.unread_num);

			// バナーを閉じている間だけ、もう一度開くためのアイコンを出す
			icons.banner = Status.Create(0);
			icons.banner.isShow = myrstn.show_banner;
			icons.banner.isActice = myrstn.show_banner;

			// 押せるかどうかはアイコン側でログインボーナスの有無を見る
			icons.loginDailyBonus = Status.Create(0);

			int questAppeal = (!App.Model.Quest.Quest.IsLocked() && App.Model.Quest.Quest.IsAppeal(questStatus)) ? 1 : 0;
			// Quest adds at most 1, and only when it is unlocked and receivable. Banner and login
			// bonus add nothing. For example, status 2 at level 8 with 2 unread posts gives 3.
			icons.total = Status.Create(questAppeal + icons.bbs.badgeNum + icons.present.badgeNum + icons.thanksLetter.badgeNum);
			return icons;
		}
	}
}
