/*
 * Deco room header that keeps NormalHeaderNavi's drawing but turns the experience, level-up and
 * stamina hooks into no-ops and reports no level mark. After base initialization it shows how many
 * tissue tickets the user holds, read from UserConsumeService. UpdateTicket can be called again to
 * refresh the count.
 */
using UnityEngine;
using System.Collections;
using App.Controller;
using LevelTable = App.Model.Master.ChefTreeRecord;

namespace App.View.Navi
{
	public class DecoRoomHeaderNavi : NormalHeaderNavi
	{
		#region ティッシュ使用の処理
		[SerializeField] UILabel ticket;
		[SerializeField] GameObject ticketMark;

		/// <summary>
		/// 経験値増加
		/// </summary>
		public override void IncreaseExp(int exp)
		{
			// 必要ない
		}


		/// <summary>
		/// レベルアップ演出開始
		/// </summary>
		public override IEnumerator TryWaitLevelup()
		{
			// 必要ない
			yield break;
		}

		public override void TryLevelupAppoint(int addExp)
		{
			// 必要ない
		}

		public override void IncreaseStamina(int stamina)
		{

		}

		public override void DecreaseStamina(int stamina)
		{

		}

		public override void RecoverStamina(int stamina)
		{

		}


		#region Life Cycle

		protected override void Initialize()
		{
			base.Initialize();

			// Draws the ticket count once the base header setup has finished.
			UpdateTicket();
		}

		protected override void DeInitialize()
		{
			base.DeInitialize();
		}
		#endregion

		#region Ticket Management

		public void UpdateTicket()
		{
			var consume = GetTicket();
			// A user with no tissue-ticket record sees "0".
			this.ticket.text = consume == null ? "0" : consume.num.ToString();
		}

		protected Model.UserConsume GetTicket()
		{
			return Global.UserConsumeService.GetUserConsume(Model.UserConsume.Type.TICKET_TISSUE);
		}

		#endregion




		public override GameObject GetLevelMark(){
			// Callers get null, so there is no level mark to target.
			return null;
		}
		#endregion
	}
}
