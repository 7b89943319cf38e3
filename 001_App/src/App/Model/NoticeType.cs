/*
 * Members take implicit values from 0 in declared order, so inserting or reordering one renumbers
 * every member after it.
 */
namespace App.Model
{
	/// <summary>
	/// プッシュ通知の種類（設定の push_* に対応）
	/// </summary>
	public enum NoticeType
	{
		Bbs,
		Freq,
		Present,
		Cook_help,
		Castle_Request_Team,
		Castle_Bbs_Write,
		Cook_finish,
		Cook_finish_all,
		Stamina_full,
		Info,
		Tz_Morning,
		Tz_Daytime,
		Tz_Night,
		Tz_Midnight,
	}
}
