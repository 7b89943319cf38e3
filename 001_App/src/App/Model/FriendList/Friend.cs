/*
 * Represents one friend entry: the identity, level, thumbnail and flags sent by the server, plus
 * isSent, which is kept locally. Constants name the status and type string values. IsFacebook and
 * IsDx classify the entry by type and app_type.
 */
namespace App.Model.FriendList
{
    /// <summary>
    /// 友達情報のデータを管理するクラス
    /// </summary>
    public class Friend : ModelBase
    {
		public const string STATUS_FRIEND    = "friend";
		public const string STATUS_REQUEST   = "request";
		public const string STATUS_WAIT      = "wait";
		public const string STATUS_OTHER     = "other";

        protected const string TYPE_NORMAL     = "normal";
        protected const string TYPE_FACEBOOK   = "facebook";

        public int     uid;      //ユーザーID
        public int     level;    //ユーザーレベル
        public string  nickname; //ニックネーム
        public string  thumb_url; //サムネイル画像URL
        public string  type;     //normal or facebook
        public string  profile;
        public bool    is_new;   //新規で追加したかどうか
		public bool    can_help; //助けを呼べるかどうか
        public string  app_type; // dx 新料理 その他
        public bool    isSent;   // フレンドリスト内仕分け用（登録時に立て、そのセッション中はフラグを維持する）

        /// <summary>
        /// 連携タイプfacebook？
        /// </summary>
        /// <returns> facebookならtrue</returns>
        public bool IsFacebook()
        {
            // Compares case-sensitively, so any type other than exactly "facebook", including
            // null, counts as not Facebook.
            return type == TYPE_FACEBOOK;
        }

        public bool IsDx
        {
            // Any app_type other than "bkrs3", including null, counts as Dx.
            get { return this.app_type != "bkrs3"; }
        }      
    }
}
