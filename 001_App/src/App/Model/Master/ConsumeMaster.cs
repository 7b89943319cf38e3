/*
 * Describes one consumable item master row and maps its type code to an icon sprite name. The
 * static type-to-icon table is filled once, when the class is first used, while typeIdToStringMap
 * is rebuilt from ConsumeMasterService on every read.
 */
using System.Collections.Generic;
using App.Model;
using App.Util;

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

        // 種別コード → アイコンのスプライト名
        private static readonly Dictionary<string, string> typeIconNameMap = new Dictionary<string, string>()
        {
            { "vc", CommonValue.IMAGENAME_STAMINARECOVER },
            { "gt", CommonValue.categorySpriteMap[CommonEnum.Category.Consumption_GachaTicket] },
            { "rt", CommonValue.categorySpriteMap[CommonEnum.Category.Consumption_RoomTicket] },
            { "ibt", CommonValue.categorySpriteMap[CommonEnum.Category.Consumption_IceBoxTicket] },
        };

        public ConsumeMaster()
        {
        }

        /// <summary>
        /// item_id → 種別コード（マスターから作る）
        /// </summary>
        public static Dictionary<int, string> typeIdToStringMap
        {
            get
            {
                // A new dictionary is built on each access, so a caller reading it in a loop
                // should keep the result. An empty or null master list yields an empty map.
                var map = new Dictionary<int, string>();
                List<ConsumeMaster> list = Global.ConsumeMasterService.GetList();
                if (list != null)
                {
                    foreach (ConsumeMaster master in list)
                    {
                        // Indexer assignment means a repeated item_id keeps the type of the last
                        // row instead of throwing.
                        map[master.item_id] = master.type;
                    }
                }
                return map;
            }
        }

        public static string GetIconNameByType(string type)
        {
            string name;
            // A null type, or a code outside the table, returns an empty string rather than
            // throwing.
            if (type != null && typeIconNameMap.TryGetValue(type, out name))
            {
                return name;
            }
            return string.Empty;
        }

        public string GetIconName()
        {
            return GetIconNameByType(type);
        }
    }
}
