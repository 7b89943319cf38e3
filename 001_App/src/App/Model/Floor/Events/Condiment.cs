using System;

namespace App.Model.Floor.Events
{
    /// <summary>
    /// A condiment item that can drop on the floor.
    /// </summary>
    public class Condiment : ModelBase
    {
        /// <summary>
        /// Item Id
        /// </summary>
        public int item_id;
        
        /// <summary>
        /// Rank
        /// </summary>
        public int rank;
        
        /// <summary>
        /// Item Type
        /// </summary>
        public int type;
        
        /// <summary>
        /// 名前
        /// </summary>
        public string name;
        
        /// <summary>
        /// 数
        /// </summary>
        public int num;
        
        public int drop_weight;

        /// <summary>
        /// アンロックレベル
        /// </summary>
        public int unlock_level;

        /// <summary>
        /// 画像
        /// </summary>
        public string image_url;
    }
}
