using JsonFx;

namespace  App.Model.Floor
{
	/// <summary>
	/// A visitor shown on the floor. hp and damage drive the HP rate display.
	/// </summary>
	public class BaseFloorVisitor : ModelBase
	{
	    public const string GENDER_MALE   = "male";
	    public const string GENDER_FEMALE = "female";

        /// <summary>
        /// プラネット毎の一意なid
        /// </summary>
        public int id;
        
		/// <summary>
		/// キャラクターID
		/// </summary>
		public int chara_id;
        
		/// <summary>
		/// HP
		/// </summary>
		public int hp;
        
		/// <summary>
		/// ダメージ値
		/// </summary>
		public float damage;
        
		/// <summary>
		/// 性別
		/// </summary>
		public string gender;
        
		/// <summary>
		/// ニックネーム
		/// </summary>
		public string nickname;
        
		/// <summary>
		/// BGM
		/// </summary>
		public string bgm;
        
		/// <summary>
		/// 来客時セリフ
		/// </summary>
		public string msg_appear;
        
		/// <summary>
		/// セリフ
		/// </summary>
		public string msg;
        
		/// <summary>
		/// 勝利時セリフ
		/// </summary>
		public string msg_win;
        
		/// <summary>
		/// 敗北時セリフ
		/// </summary>
		public string msg_lose;

		/// <summary>
		/// スペシャルフラグ
		/// </summary>
		public bool is_special;
		
		/// <summary>
		/// 初見フラグ
		/// </summary>
		public bool is_new;

		/// <summary>
		/// アバター
		/// </summary>
		public UserAvatar avatar;

		#region get

		/// <summary>
		/// Hpレート
		/// </summary>
		public float HpRate
		{
		    get
		    {
                // The ratio is damage over hp, capped at 1 and returned as a percentage. Example:
                // 30 damage on 120 hp gives 25.
                var rate = (float)this.damage / this.hp;

                //1.0fを超えたら1.0fを扱う
                if (rate > 1f)
                {
                    rate = 1f;
                }

		        return (rate * 100f);
		    }
		}

        /// <summary>
        /// 来客時のBGM(nullの場合はデフォルトを適用）
        /// </summary>
	    public string BGM
	    {
	        // Falls back to "BGM_002" when bgm is null or empty.
	        get { return string.IsNullOrEmpty(this.bgm) ? "BGM_002" : this.bgm; }
	    }

		/// <summary>
		/// スペシャル初見かどうか
		/// </summary>
		public bool IsNewSpCustomer()
		{
		    return this.is_special && this.is_new;
		}

		#endregion
	}
}
