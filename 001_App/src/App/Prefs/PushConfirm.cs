/*
 * Records on the device whether the push dialog was accepted, as the int 1, and a cancel timestamp
 * string, both under the PushConfirm key prefix.
 */
namespace App.Prefs
{
	public class PushConfirm : Abstract<PushConfirm>
	{
		public const string KEY_CONFIRMED = "confirmed";
		public const string KEY_CANCEL_TS = "cancel_ts";

		public const int VAL_CONFIRMED = 1;


		
		public PushConfirm() : base() {
		}

		
		protected override string GetNs() {
			return "PushConfirm";
		}


		/// <summary>
		/// プッシュ確認ダイアログで「OK」ボタンを押したか。
		/// <br/>
		/// 端末内の Pref を調べる。サーバからは取らない。
		/// </summary>
		/// <returns>The confirmed.</returns>
		public bool IsConfirmed() {
			return (
				this.Has( KEY_CONFIRMED ) &&
				this.GetInt( KEY_CONFIRMED ) == VAL_CONFIRMED
			);
		}


		public void Confirmed() {
			// SetInt does not save, so the flag is written only when Save is called.
			this.SetInt( KEY_CONFIRMED, VAL_CONFIRMED );
		}


		public bool IsCanceled() {
			// Any stored timestamp counts as canceled, whatever its value.
			return this.Has( KEY_CANCEL_TS );
		}


		public string cancelTs {
			get {
				return this.GetString( KEY_CANCEL_TS );
			}
			set {
				this.SetString( KEY_CANCEL_TS, value );
			}
		}


		public void DeleteCancelTs() {
			// The deletion is saved at once, so IsCanceled returns false right away.
			this.Delete( KEY_CANCEL_TS, true );
		}
	}
}
