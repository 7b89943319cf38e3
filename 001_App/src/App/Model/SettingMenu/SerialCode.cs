/*
 * Models the reply to a serial code entry: a status string and an array of granted contents. The
 * Is… methods each compare status with one STATUS constant, so at most one of them is true.
 * GetMessage joins every content into one display text.
 */
namespace App.Model.SettingMenu
{
	public class SerialCode : ModelBase {
		public const string STATUS_SECCESS = "success";
		public const string STATUS_INVALID = "invalid";
		public const string STATUS_REDEEM = "redeem";
		public const string STATUS_ACCEPTED = "accepted";
		public const string STATUS_EXPIRATION = "expiration";

		public const string TYPE_PECO = "peco";
		public const string TYPE_DIAMOND = "diamond";
		public const string TYPE_EXP = "exp";
		public const string TYPE_RECIPE = "recipe";
		public const string TYPE_AVATAR = "avatar";
		public const string TYPE_INTERIOR = "interior";

		public string status;
		public SerialCode.Content[] contents;

		public bool IsSuccess() {
			return status == STATUS_SECCESS;		
		}
		public bool IsInvalid() {
			return status == STATUS_INVALID;			
		}
		public bool IsRedeem() {
			return status == STATUS_REDEEM;			
		}
		public bool IsAccepted() {
			return status == STATUS_ACCEPTED;			
		}
		public bool IsExpiration() {
			return status == STATUS_EXPIRATION;			
		}
		/// <summary>
		/// Contents must be non-null, and an empty array yields an empty string. Each entry ends
		/// with a newline, so name "Cake" with amount 2 gives "Cakex2\n", including after the last
		/// entry.
		/// </summary>
		public string GetMessage() {
			string message = string.Empty;
			foreach(SerialCode.Content content in contents) {
				message += content.GetMessage()+"\n";
			}
			return message;
		}

		public class Content {
			public string name;
			public string type;
			public int amount;

			public string GetMessage() {
				return string.Format("{0}x{1}", name, amount);
			}
		}
	}
}
