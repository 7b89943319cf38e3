namespace App.Service
{
    /// <summary>
    /// 引き継ぎ処理の結果。none は結果なし（失敗）、skip は処理済み
    /// </summary>
    public enum ProcessStatus
    {
        none,
        ok,
        skip,
    }
}
