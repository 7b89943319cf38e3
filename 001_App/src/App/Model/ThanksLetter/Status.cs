/*
 * Wraps the letter status string and tests it case-insensitively against three fixed values.
 * HasAccept is only the negation of IsUnaccept, so any status other than unaccept, including an
 * unknown one, counts as accepted. A null status makes every check throw.
 */
namespace App.Model.ThanksLetter
{
	using System;
	using LitJson;

	// お礼状の状態を保持
	public class Status : ModelBase
	{
		// 受諾前
		private const string STATUS_UNACCEPT = "unaccept";
		// 受諾済み / 未読なし
		private const string STATUS_UNREADN_NOT_EXIST = "unread_not_exist";
		// 受諾済み / 未読あり
		private const string STATUS_UNREADN_EXIST = "unread_exist";

		// ステータス
		public string status;

		// トップアイコン用の未読の個数
		public int unread_num;

		// 未読の個数
		public int unreadNum
		{
			get{ return this.unread_num; }
		}

		public Status()
			: base()
		{
		}

		// 受諾前
		public bool IsUnaccept()
		{
			return this.status.ToLower() == STATUS_UNACCEPT.ToLower();
		}

		// 受諾済み
		public bool HasAccept()
		{
			return !this.IsUnaccept();
		}

		// 受諾済み / 未読なし
		public bool IsUnreadNotExist()
		{
			return this.status.ToLower() == STATUS_UNREADN_NOT_EXIST.ToLower();
		}

		// 受諾済み / 未読あり
		public bool IsUnreadExist()
		{
			return this.status.ToLower() == STATUS_UNREADN_EXIST.ToLower();
		}
	}
}
