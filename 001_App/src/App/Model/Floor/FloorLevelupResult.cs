namespace App.Model.Floor
{
	/// <summary>
	/// テーブルレベルアップの結果
	/// </summary>
	public class FloorLevelupResult: ModelBase
	{
        /// <summary>
        /// レベルアップに消費したペコ
        /// </summary>
        public int peco;

        /// <summary>
        /// レベルアップしたレベル
        /// </summary>
        public int level;

        /// <summary>
        /// レベルアップの結果
        /// </summary>
        public Table table;

	}
}
