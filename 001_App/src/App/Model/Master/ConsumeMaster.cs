using System.Collections.Generic;
using App.Util;

namespace App.Model.Master
{
	/// <summary>
	/// 消費アイテムのマスター
	/// </summary>
	public class ConsumeMaster : ModelBase
	{
		public int item_id;
		public string type;		// 種別コード（"vc", "tsc", "gt", "rt", "ibt" ...）
		public string name;
		public string comment;
		public int priority;	// 表示順（小さい順）

		// 種別コード → アイコンのスプライト名
		private static readonly Dictionary<string, string> typeIconNameMap = new Dictionary<string, string>()
		{
			{ "vc", CommonValue.IMAGENAME_STAMINARECOVER },
			{ "gt", CommonValue.categorySpriteMap[CommonEnum.Category.Consumption_GachaTicket] },
			{ "rt", CommonValue.categorySpriteMap[CommonEnum.Category.Consumption_RoomTicket] },
			{ "ibt", CommonValue.categorySpriteMap[CommonEnum.Category.Consumption_IceBoxTicket] },
		};

		/// <summary>
		/// item_id → 種別コード（マスターから作る）
		/// </summary>
		public static Dictionary<int, string> typeIdToStringMap
		{
			get
			{
				var map = new Dictionary<int, string>();
				foreach (ConsumeMaster master in Global.ConsumeMasterService.GetList())
				{
					map[master.item_id] = master.type;
				}
				return map;
			}
		}

		public static string GetIconNameByType(string type)
		{
			string name;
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
