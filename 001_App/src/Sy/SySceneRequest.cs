namespace Sy
{
    /// <summary>
    ///     リクエスト保存用
    /// </summary>
    public class SySceneRequest : SySingleton<SySceneRequest>
    {
        /// <summary>
        /// One shared table; SetParams keeps the caller's table itself, so later changes by the
        /// caller show up here.
        /// </summary>
        System.Collections.Hashtable Params = new System.Collections.Hashtable();

        /// <summary>
        ///     パラメータの取得.
        /// </summary>
        /// <param name='key'>
        ///     キー
        /// </param>
        /// <param name='default_value'>
        ///     デフォルト値
        /// </param>
        public object GetParam(string key, object default_value = null)
        {
            // A stored null is returned as null, not as default_value, because only key presence
            // is tested.
            if (!Params.ContainsKey(key))
            {
                return default_value;
            }

            return Params[key];
        }

        /// <summary>
        ///     パラメータの保存.
        /// </summary>
        /// <param name='params_'>
        ///     パラメータ格納用テーブル
        /// </param>
        public void SetParams(System.Collections.Hashtable params_)
        {
            Params = params_;
        }

        public void DelParams()
        {
            Params = new System.Collections.Hashtable();
        }
    }
}
