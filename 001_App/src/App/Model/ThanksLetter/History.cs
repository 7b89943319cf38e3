/*
 * Holds the senders shown on the top icon. Init must run first: it formats image_url_format with
 * each sender's uid as {0} and tk as {1} to set imageUrl. GetSendersAsFriend then converts senders
 * to Friend objects once and caches the list, so a later Init or change to senders does not reach
 * it.
 */
namespace App.Model.ThanksLetter
{
	using System.Collections.Generic;
	using LitJson;
	using App.Model.FriendList;

	// トップアイコン用の送信者リストを管理
	public class History : ModelBase
	{
		// 送信者情報を保持するクラス
		public class Sender
		{
			// フレンドID（ 0 > 評議会）
			public int uid;
			// ニックネーム
			public string nickname;
			// レベル
			public int level;
			// トークン
			public string tk;

			// 画像URL
			public string imageUrl;

			public Sender()
			{
			}

			// 画像URL設定
			public void SetImageUrl(string url)
			{
				imageUrl = url;
			}

			// フレンド情報クラスに変換
			public Friend ToFriend()
			{
				Friend friend = new Friend();
				friend.uid = this.uid;
				friend.level = this.level;
				friend.nickname = this.nickname;
				friend.thumb_url = this.imageUrl;
				// Fields a sender does not carry get fixed values: normal type, empty profile, no
				// help and not new.
				friend.type = "normal";
				friend.profile = string.Empty;
				friend.can_help = false;
				friend.is_new = false;

				return friend;
			}
		}

		// マトリョーシカ内の情報
		public List<Sender> senders;
		private List<Friend> sendersAsFriend;

		// 送信者リストに対して画像URLの補完
		public string image_url_format = string.Empty;
		public void Init()
		{
			foreach (var item in senders)
			{
				item.SetImageUrl(string.Format(this.image_url_format, item.uid, item.tk));
			}
		}

		// フレンド情報に変換したリストを返す
		public List<Friend> GetSendersAsFriend()
		{
			if (sendersAsFriend == null)
			{
				sendersAsFriend = new List<Friend>();
				foreach (var item in senders)
				{
					sendersAsFriend.Add(item.ToFriend());
				}
			}

			return sendersAsFriend;
		}
	}

}
