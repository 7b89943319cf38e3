namespace App.Service
{
    /// <summary>
    /// 旧アプリからの引き継ぎ状況。Migration は引き継ぎ前（引き継ぎコードが使える）
    /// </summary>
    public enum MigrationStatus
    {
        None,
        Migration,
    }
}
