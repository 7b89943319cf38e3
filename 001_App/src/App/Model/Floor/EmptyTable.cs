namespace App.Model.Floor
{
    /// <summary>
    /// An expandable table slot. The currency type is given by type, which is either "peco" or
    /// "coin".
    /// </summary>
    public class EmptyTable : ModelBase
    {
        public const string TYPE_PECO = "peco";
        public const string TYPE_COIN = "coin";

        /// <summary>
        /// テーブルID
        /// </summary>
        public int table_id;

        /// <summary>
        /// テーブルレベル
        /// </summary>
        public int level;

        /// <summary>
        /// 開放可能なレベルの上限値
        /// </summary>
        public int limit_level;

        /// <summary>
        /// 使用金額
        /// </summary>
        public int price;

        /// <summary>
        /// 使用通貨タイプ
        /// </summary>
        public string type;

        /// <summary>
        /// 開放条件
        /// </summary>
        public string expand_cond;

        /// <summary>
        /// レベルアップ条件
        /// </summary>
        public string levelup_cond;

        /// <summary>
        /// Floor上にテーブルが存在しているか
        /// </summary>
        public bool has_table;

        /// <summary>
        /// テーブルが開放可能かどうか
        /// </summary>
        public bool can_expand;

        /// <summary>
        /// テーブルをレベルアップ出来るか
        /// </summary>
        protected bool isLevelup = false;

        #region Property

        /// <summary>
        /// 通貨Typeがペコであるか
        /// </summary>
        public bool is_peco
        {
            get { return type == TYPE_PECO; }
        }

        /// <summary>
        /// 通貨typeがコインであるか
        /// </summary>
        public bool is_coin
        {
            get { return type == TYPE_COIN; }
        }

        /// <summary>
        /// テーブルをレベルアップ出来るか
        /// </summary>
        public bool IsLevelup
        {
            // This value is set from outside and is not derived from level or limit_level.
            get { return isLevelup; }
            set { isLevelup = value; }
        }

        #endregion


        /// <summary>
        /// テーブルがレベルアップ出来るか
        /// </summary>
        public bool CanLevelup()
        {
            // The check is strict, so a table at limit_level cannot level up.
            return level < limit_level;
        }
    }
}
