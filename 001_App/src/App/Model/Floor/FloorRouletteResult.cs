namespace App.Model.Floor
{
	/// <summary>
	/// ルーレットの結果
	/// </summary>
    public class FloorRouletteResult : ModelBase
    {
        /// <summary>
        /// 消費したペコ
        /// </summary>
        public int peco;

        /// <summary>
        /// 増えたペコ
        /// </summary>
        public int num;

        /// <summary>
        /// ルーレットの結果エラーコード
        /// </summary>
        public int error;


        /// <summary>
        /// ルーレットの結果メッセージ
        /// </summary>
        public string message;
    }
}
