/*
 * Holds one story in a chapter with its steps, rewards and a numeric status, and exposes one
 * boolean per status constant. Status runs from 0 for locked to 3 for cleared, and Quest.IsAppeal
 * compares against the same scale.
 */
namespace App.Model.Quest
{
	/// <summary>
	/// 章の中のストーリー1つ。ステップを全部クリアすると報酬を受け取れる
	/// </summary>
	public class Story : ModelBase
	{
		public const int STATUS_LOCK = 0;
		public const int STATUS_CHALLENGE = 1;
		public const int STATUS_CAN_RECEIVE = 2;
		public const int STATUS_CLEAR = 3;

		public int chapter_id;
		public int story_id;
		public string story_title;
		public string clear_message;
		public int status;
		public CharacterAvatar character;
		public Step[] steps;
		public Reward[] rewards;

		public int Status
		{
			get { return status; }
		}

		public bool isChallenge
		{
			get { return status == STATUS_CHALLENGE; }
		}

		public bool isCanRecive
		{
			get { return status == STATUS_CAN_RECEIVE; }
		}

		public bool isClear
		{
			get { return status == STATUS_CLEAR; }
		}
	}
}
