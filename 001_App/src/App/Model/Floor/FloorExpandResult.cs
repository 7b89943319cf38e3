namespace App.Model.Floor
{
	/// <summary>
	/// テーブル拡張の結果
	/// </summary>
    public class FloorExpandResult: ModelBase
    {
        /// <summary>
        /// 拡張に消費したペコ
        /// </summary>
        public int peco;

        /// <summary>
        /// 拡張して増えたテーブル数
        /// </summary>
        public int num;

        /// <summary>
        /// 拡張の結果
        /// </summary>
        public Table table;
    }
}
