/*
 * Spends diamonds to shorten timers for stove cooking, stove adding and upgrading, and table
 * adding and upgrading, and to recover hearts or stamina. Each request stores the returned stove
 * or table and the diamond count from the server. When no response is parsed it sets diamond to
 * -1, which lets callers tell failure apart. The stove and table requests share one flow and
 * differ only in endpoint and response type.
 */
using System.Collections;
using System.Collections.Generic;


using UnityEngine;

using App.Model;
using App.Model.Floor;
using App.Model.Kitchen;

namespace App.Service
{
	/// <summary>
	/// JSに基づく時間短縮サービス
	/// </summary>
	public class TimeshorteningService : ServiceBase
	{
		// データ送信用オリジナルレスポンス
		protected class ResponseStove
		{
			public Stove stove;
			public int diamond;
		}

		// テーブル短縮の結果。
		protected class ResponseTable
		{
			public Table table;
			public int diamond;
		}

		// スタミナ回復リクエスト結果をパッケージしたクラス。
		protected class ResponseStaminaRecover
		{
			public int diamond;
			public int heart;
			public int stamina;
		}



		

		// かまど。
		public Stove stove { get; protected set; }
		// テーブル
		public Table table { get; protected set; }
		// ダイヤ(失敗時は-1)
		public int diamond{ get; protected set; }

		// 回復したハート数。
		public int heart{ get; protected set; }

		// 回復したスタミナ数。
		public int stamina{ get; protected set; }

		// コンストラクタ。
		public TimeshorteningService()
		{
		}

		/// <summary>
		/// 調理期間を短縮する
		/// </summary>
		/// <param name="stove_id">かまどID.</param>
		/// <param name="diamond">消費ダイヤ数</param>
		public IEnumerator RequestCooking(int stove_id, int diamond)
		{
			// For example, stove_id 4 and diamond 10 give
			// .../timeshortening/cooking?stove_id=4&diamond=10.
			var url = ServerConfig.ServerApiUrl + "/timeshortening/cooking?stove_id=" + stove_id + "&diamond=" + diamond;
			HttpClient client = new HttpClient();
			yield return client.Execute(url);
			
			ResponseStove response = client.GetResult<ResponseStove>();			
			if (response == null)
			{
				// On failure stove keeps its earlier value; only diamond marks the failure.
				this.diamond = -1;
				yield break;
			}

			stove = response.stove;
			this.diamond = response.diamond;
		}

		/// <summary>
		/// 開発期間を短縮する
		/// </summary>
		/// <param name="stove_id">かまどID.</param>
		/// <param name="diamond">消費ダイヤ数</param>
		public IEnumerator RequestStoveadd(int stove_id, int diamond)
		{
			// Same flow as RequestCooking against the stoveadd endpoint.
			var url = ServerConfig.ServerApiUrl + "/timeshortening/stoveadd?stove_id=" + stove_id + "&diamond=" + diamond;
			HttpClient client = new HttpClient();
			yield return client.Execute(url);
			
			ResponseStove response = client.GetResult<ResponseStove>();			
			if (response == null)
			{
				this.diamond = -1;
				yield break;
			}

			stove = response.stove;
			this.diamond = response.diamond;

		}

		/// <summary>
		/// アップグレード期間を短縮する
		/// </summary>
		/// <param name="stove_id">かまどID.</param>
		/// <param name="diamond">消費ダイヤ数</param>
		public IEnumerator RequestStoveupgrade(int stove_id, int diamond)
		{
			// Same flow as RequestCooking against the stoveupgrade endpoint.
			var url = ServerConfig.ServerApiUrl + "/timeshortening/stoveupgrade?stove_id=" + stove_id + "&diamond=" + diamond;
			HttpClient client = new HttpClient();
			yield return client.Execute(url);
			
			ResponseStove response = client.GetResult<ResponseStove>();			
			if (response == null)
			{
				this.diamond = -1;
				yield break;
			}

			stove = response.stove;
			this.diamond = response.diamond;
		}

		/// <summary>
		/// テーブル追加期間を短縮する
		/// </summary>
		/// <returns>IEnumerator.</returns>
		/// <param name="table_id">Table_id.</param>
		/// <param name="diamond">Diamond.</param>
		public IEnumerator RequestTableadd(int table_id, int diamond)
		{
			// Same flow for tables, with table and diamond taken from ResponseTable.
			var url = ServerConfig.ServerApiUrl + "/timeshortening/tableadd?table_id=" + table_id + "&diamond=" + diamond;
			HttpClient client = new HttpClient();
			yield return client.Execute(url);
			
			ResponseTable response = client.GetResult<ResponseTable>();
			if (response == null)
			{
				this.diamond = -1;
				yield break;
			}
			
			table = response.table;
			this.diamond = response.diamond;
		}
		/// <summary>
		/// テーブルのアップグレード期間を短縮する
		/// </summary>
		/// <returns>IEnumerator.</returns>
		/// <param name="table_id">Table_id.</param>
		/// <param name="diamond">Diamond.</param>
		public IEnumerator RequestTableupgrade(int table_id, int diamond)
		{
			var url = ServerConfig.ServerApiUrl + "/timeshortening/tableupgrade?table_id=" + table_id + "&diamond=" + diamond;
			HttpClient client = new HttpClient();
			yield return client.Execute(url);
			
			ResponseTable response = client.GetResult<ResponseTable>();
			if (response == null)
			{
				this.diamond = -1;
				yield break;
			}
			
			table = response.table;
			this.diamond = response.diamond;
		}

		/// <summary>
		/// スタミナを回復する。
		/// </summary>
		/// <returns>IEnumerator.</returns>
		/// <param name="type">回復タイプ "heart":ハートを回復する。"stamina":スタミナを回復する。</param>
		/// <param name="num">numはtypeがheartの場合に使用する。ハートの回復数を指定する。0以下でその時点でのハート回復を行う。</param>
		public IEnumerator RequestStaminaRecover(string type, int num)
		{
			// Set before the request, so the own user is flagged for reload even when the request
			// fails.
			Global.UserService.ReloadOwnUser = true;
			// type and num are formatted as given, so type heart with num 0 gives
			// ...staminarecover?type=heart&num=0.
			string url = string.Format("/timeshortening/staminarecover?type={0}&num={1}", type, num );
			HttpClient client = new HttpClient();

			yield return client.Execute(url);

			ResponseStaminaRecover response = client.GetResult<ResponseStaminaRecover>();

			if ( response == null )
			{
				// heart and stamina keep their earlier values on failure.
				diamond = -1;
				yield break;
			}

			diamond = response.diamond;
			heart = response.heart;
			stamina = response.stamina;
		}
	}
}
