namespace App.Model.Quest
{
	/// <summary>
	/// クエストの報酬
	/// </summary>
	public class Reward : ModelBase
	{
		public string reward_type;		// Common.Reward の type と同じ
		public int reward_id;
		public int reward_num;
	}
}
