namespace App.Model.Kitchen
{
	/// <summary>
	/// 応援コマンドのレスポンスDTO
	/// </summary>
	public class HelpResult : ModelBase
	{

		/// <summary>
		/// コンロのID
		/// </summary>
		public int stove_id;

		/// <summary>
		/// 応援の結果
		/// </summary>
		public bool success;

		/// <summary>
		/// 応援時に増えた評価
		/// </summary>
		/// <value>
		/// 上記の評価と模様の点数加算後の評価
		/// </value>
		public int rating;

		/// <summary>
		/// 応援時に増えた模様の評価
		/// </summary>
		public int feature_rating;

		/// <summary>
		/// 応援により増えた経験値
		/// </summary>
		public int chef_exp;

		/// <summary>
		/// 増えたペコ
		/// 本来はサーバーAPIの仕様に含まれていないが、実装は入っているから取り敢えずここに突っ込んでおく
		/// </summary>
		public int peco;

		/// <summary>
		/// 現在もっているコンロの数
		/// </summary>
		public int before_stove_num;

		/// <summary>
		/// 応援後にもっているコンロの数
		/// </summary>
		public int after_stove_num;

		/// <summary>
		/// コンロの開放数が増えたかの判定
		/// </summary>
		public bool IsUpStoveNum
		{
			// True only when the count went up, not when it stayed the same.
			get {
				return after_stove_num > before_stove_num;
			}
		}
	
		/// <summary>
		/// 応援に失敗したかどうか
		/// </summary>
		public bool IsFailed()
		{
			return !success;
		}
	}
}
