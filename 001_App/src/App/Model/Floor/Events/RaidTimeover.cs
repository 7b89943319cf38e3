/*
 * Payload sent when a raid event times out, naming the raid by id.
 */
namespace App.Model.Floor.Events
{
	/// <summary>
	/// レイドイベントの時間切れ時に返されるデータ
	/// </summary>
	public class RaidTimeover:ModelBase
	{
		[JsonFx.JsonName ("raid_id")]
		public int raidId;
	}
}
