/*
 * Stores the consumable master as a list and an item_id index, and SetMaster replaces both
 * together.
 */
using System.Collections.Generic;
using App.Model.Master;

namespace App.Service
{
    /// <summary>
    /// 消費アイテムマスタ。/master/loadall の結果から MasterService が設定する
    /// </summary>
    public class ConsumeMasterService
    {
        protected List<ConsumeMaster> list = new List<ConsumeMaster>();
        protected Dictionary<int, ConsumeMaster> dict = new Dictionary<int, ConsumeMaster>();

        public void SetMaster(List<ConsumeMaster> master)
        {
            // A null master becomes an empty list, so GetList returns a list after this call.
            list = master ?? new List<ConsumeMaster>();
            dict = new Dictionary<int, ConsumeMaster>();
            foreach (ConsumeMaster consume in list)
            {
                // A repeated item_id keeps the last row in the index, while the list keeps every
                // row.
                dict[consume.item_id] = consume;
            }
        }

        public List<ConsumeMaster> GetList()
        {
            return list;
        }

        /// <summary>
        /// 指定item_idのマスタ。なければnull
        /// </summary>
        public ConsumeMaster GetConsumeData(int item_id)
        {
            ConsumeMaster consume;
            return dict.TryGetValue(item_id, out consume) ? consume : null;
        }
    }
}
