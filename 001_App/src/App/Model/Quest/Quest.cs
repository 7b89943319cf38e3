/*
 * Holds the current quest chapter and story, with static checks for whether quests are unlocked by
 * user level and whether a status should be signalled.
 */
namespace App.Model.Quest
{
	/// <summary>
	/// ストーリークエスト（いま挑戦中の章とストーリー）
	/// </summary>
	public class Quest : ModelBase
	{
		// おつかいが開くユーザーレベル
		public const int UNLOCK_LEVEL = 8;

		public Chapter chapter;
		public bool isDaily;

		// 報酬を受け取れるか
		public bool isCanRecive
		{
			// False whenever chapter or its story is missing.
			get { return chapter != null && chapter.story != null && chapter.story.isCanRecive; }
		}

		public static bool IsLocked()
		{
			// With UNLOCK_LEVEL 8, a level 7 user is locked and a level 8 user is not.
			return Global.UserService.OwnUser.level < UNLOCK_LEVEL;
		}

		// アイコンで知らせる状態か（報酬を受け取れる）
		public static bool IsAppeal(int status)
		{
			return status == Story.STATUS_CAN_RECEIVE;
		}
	}

	public class Chapter : ModelBase
	{
		public int chapter_id;
		public int character_id;
		public string chapter_title;
		public Story story;
	}
}
