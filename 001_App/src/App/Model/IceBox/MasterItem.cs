/*
 * One row of the ice box level table: capacity at this level and the cost to reach it, either peco
 * or a consumable ticket, plus a user-level gate. Its checks read live global state, namely the
 * player's peco and level, the box's current level and owned consumables, so results change as
 * that state changes.
 */
using UnityEngine;

namespace App.Model.IceBox
{
	/// <summary>
	/// アイスボックス
	/// </summary>
	public class MasterItem : ModelBase
	{
		public int level; 				// アイスボックスレベル
		public int num; 				// 最大保持可能食材数
		public int needPeco;			//	次のレベルに必要なペコ
		public int needTicketId;		// 	ペコの代わりに必要な消費アイテムID
		public int needTicketNum;		// 	ペコの代わりに必要な消費アイテム数
		public int unlockUserLevel; 	// 	ユーザレベルがこれ以上になったとき、レベルアップ可能になる


		/// <summary>
		/// このレベルがレベルアップ可能なレベルか
		/// </summary>
		public bool CanLevelUp(){
			// The max check uses the box's current level, not this row's level field.
			if ( Global.IceBoxService.master.IsMax( Global.IceBoxService.list.level ) ){
				return false;
			}
			if ( Global.UserService.OwnUser.level < unlockUserLevel ){
				return false;
			}
			return true;
		}

		/// <summary>
		/// このレベルへのレベルアップペコが足りているかどうか
		/// </summary>
		public bool CanLevelUpNeedPeco(){
			if ( Global.UserService.OwnUser.peco < needPeco ){
				return false;
			}
			return true;
		}

		/// <summary>
		/// このレベルへのレベルアップチケットが足りているかどうか
		/// </summary>
		public bool CanLevelUpNeedTicket(){
			// A ticket id of zero or less means no ticket is needed, so the check passes.
			if ( needTicketId <= 0 ){
				return true;
			}
			UserConsume consume = Global.UserConsumeService.GetUserConsume( needTicketId );
			if( consume == null ){
				return false;
			} else {
				return ( Global.UserConsumeService.GetUserConsume( needTicketId ).num >= needTicketNum );
			}
		}


		/// <summary>
		/// このレベルへのレベルアップに必要なチケットが不足している数
		/// </summary>
		public int ShortLevelUpNeedTicket(){
			//消費アイテムが不要
			if ( needTicketId <= 0 ) {
				return 0;
			}
			// With no owned record the full count is short, e.g. 3 needed and none held gives 3;
			// the result is zero or negative when enough are held.
			int shortCount = needTicketNum;

			UserConsume consume = Global.UserConsumeService.GetUserConsume( needTicketId );
			if( consume != null )
			{
				shortCount = needTicketNum - Global.UserConsumeService.GetUserConsume( needTicketId ).num;
			}
			return shortCount;
		}
	}
}
