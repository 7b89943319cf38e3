namespace App.Model.FriendList
{
    /// <summary>
    /// お気に入りテーブル用ユーザー情報のデータを管理するクラス
    /// </summary>
    public class FriendUser : ModelBase
    {
        public Friend[] users;             //ユーザー
        public int      new_friend_num;    //新規フレンドの申請数
        public int      waiting_num;       //リクエスト中の数
    }
}
