/*
 * Triggers server-side debug actions for the floor: each public method builds a fixed path, adds
 * any ids as query values and sends it through Request without reading a reply.
 */
using System.Collections;
using App.Service;

namespace App.Controller.DebugTool
{
	/// <summary>
	/// デバッグ用：フロアの客・テーブル・レイド・スタミナの状態をサーバー側で書き換える
	/// </summary>
	public class DebugFloorService : ServiceBase
	{
		public IEnumerator RequestVisitorReset()
		{
			return Request("/debug/visitorreset");
		}

		public IEnumerator RequestVisitorSatis()
		{
			return Request("/debug/satis/");
		}

		public IEnumerator RequestRaidAppear(int raidId)
		{
			return Request("/debug/raidappear?raid_id=" + raidId);
		}

		public IEnumerator RequestRaidStatsReset(int raidId)
		{
			return Request("/debug/raidstatsreset?raid_id=" + raidId);
		}

		public IEnumerator RequestRaidReset()
		{
			return Request("/debug/raidreset");
		}

		/// <summary>
		/// table_id 0 は全テーブル
		/// </summary>
		public IEnumerator RequestResetTable(int tableId)
		{
			return Request("/debug/resettable?table_id=" + tableId);
		}

		public IEnumerator RequestAddTableNum(int tableId, int num)
		{
			// Example: table 3 with num 2 gives /debug/addtablenum?table_id=3&num=2.
			return Request("/debug/addtablenum?table_id=" + tableId + "&num=" + num);
		}

		public IEnumerator RequestResetWaitcount()
		{
			return Request("/debug/resetwaitcount");
		}

		public IEnumerator RequestStaminaRecover()
		{
			return Request("/debug/staminarecover");
		}

		public IEnumerator RequestStaminaOut()
		{
			return Request("/debug/staminaout");
		}

		public IEnumerator RequestLuckyChance()
		{
			return Request("/debug/luckychance");
		}

		public IEnumerator RequestUnLuckyChance()
		{
			return Request("/debug/unluckychance");
		}

		/// <summary>
		/// This is an iterator, so nothing is sent until the caller runs it, for example with
		/// StartCoroutine; the path is appended to ServerApiUrl as it is, with no encoding.
		/// </summary>
		protected IEnumerator Request(string path)
		{
			HttpClient client = new HttpClient();
			yield return client.Execute(ServerConfig.ServerApiUrl + path);
		}
	}
}
