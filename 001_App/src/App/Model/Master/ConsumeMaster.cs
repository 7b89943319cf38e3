using App.Model;

namespace App.Model.Master
{
    /// <summary>
    /// 消費アイテムマスタ
    /// </summary>
    public class ConsumeMaster : ModelBase
    {
        /// <summary>アイテムＩＤ</summary>
        public int item_id;
        /// <summary>種別コード</summary>
        public string type;
        /// <summary>名称</summary>
        public string name;
        /// <summary>説明</summary>
        public string comment;
        /// <summary>表示順</summary>
        public int priority;

        public ConsumeMaster()
        {
        }
    }
}
