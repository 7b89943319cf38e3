using System.Collections.Generic;
namespace App.Model
{
	/// <summary>
	/// ルームマスター
	/// </summary>
	/// <remarks>
	/// ルームアンロックのファイル
	/// </remarks>
	public class RoomsMaster : ModelBase
	{
		/// <summary>
		/// Unlock rows keyed by room number; Get returns null for a number not listed.
		/// </summary>
		public List<Unlock>		unlocks = new List<Unlock>();
		protected int			_max;


		/// <summary>
		/// 最大ナンバー
		/// </summary>
		public int maxNum{
			get{
				// Cached on first read; zero counts as not yet computed, so a list whose largest
				// number is 0 is searched again on every read.
				if(_max == 0){
					// Throws or fails on an empty list, so the unlock rows must be loaded first.
					_max = unlocks.FindMax(x => x.number).number;
				}
				return _max;
			}
		}


		/// <summary>
		/// アンロックされているかどうか
		/// </summary>
		/// <remarks>
		/// ルーム１がアンロックされているかどうか
		/// </remarks>
		public bool IsUnlocked(){
			// Room 1 must have an unlock row, or this throws.
			return Get( 1 ).unlockUserLevel <= Global.UserService.OwnUser.level;
		}


		/// <summary>
		/// ルーム取得
		/// </summary>
		public Unlock Get(int number) {
			return unlocks.Find( x => x.number == number );
		}

		
		/// <summary>
		/// 次のルーム取得
		/// </summary>
		/// <returns>Unlock</returns>
		public Unlock GetNext(int number) {
			return Get( number + 1 );
		}
		
		/// <summary>
		/// 最大かどうか
		/// </summary>
		public bool IsMax(int number) {
			return maxNum <= number;
		}


		/// <summary>
		/// 新規ルーム購入可否判定
		/// </summary>
		public bool CanUnlock(int number) {
			// Needs an unlock row for number; IsMax is checked first so a number past the top
			// stops before Get is called.
			return !IsMax( number - 1 ) &&  Get( number ).CanLevelUpNeedPeco() && Get( number ).CanLevelUpNeedTicket() && Get( number ).CanLevelUpNeedLevel() ;
		}

		/// <summary>
		/// ルームのアンロック条件
		/// </summary>
		public class Unlock {
			/// <summary>
			/// ルームナンバー
			/// </summary>
			public int number;
			/// <summary>
			/// ペコ
			/// </summary>
			public int needPeco;
			/// <summary>
			/// 必要チケットID（需要アイテムID）
			/// </summary>
			public int needTicketId;
			/// <summary>
			/// 必要チケット数(需要アイテム数）
			/// </summary>
			public int needTicketNum;
			/// <summary>
			/// アンロックに必要なユーザーレベル
			/// </summary>
			public int unlockUserLevel;

			/// <summary>
			/// 購入に必要なペコが足りているかどうか
			/// </summary>
			public bool CanLevelUpNeedPeco(){
				if ( Global.UserService.OwnUser.peco < needPeco ){
					return false;
				}
				return true;
			}
			/// <summary>
			/// 購入に必要なチケットが足りているかどうか
			/// </summary>
			public bool CanLevelUpNeedTicket(){
				// Zero or a negative id means no ticket is needed for this room.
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
			/// 購入に必要なユーザーレベルになっているかどうか 
			/// </summary>
			public bool CanLevelUpNeedLevel(){
				if ( Global.UserService.OwnUser.level < unlockUserLevel ){
					return false;
				}
				return true;
			}
		}
	}
}
