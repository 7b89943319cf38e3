namespace App.Service
{
    /// <summary>
    /// チュートリアルの入力チェックのエラー種別
    /// </summary>
    public enum TutorialErrorType
    {
        None,
        NICKNAME_INVALID,   // ニックネームエラー
        NICKNAME_NOINPUT,   // ニックネーム未入力
        NICKNAME_OVER,      // ニックネームが長すぎる
        CODE_INVALID,       // 招待コードが無い
    }
}
