namespace App.Model.Raid
{
	/// <summary>
	/// レイドの状態（サーバーの status は "open" / "clear" / "lose"）
	/// </summary>
	public enum RaidStatus
	{
		NONE,
		OPEN,
		CLEAR,
		LOSE,
	}
}
