/*
 * Master data row for one interior item: id and name, category and type codes, int placement
 * flags, width, depth and height, a collision value, option text and insert date.
 */
using System;
using UnityEngine;

namespace App.Model.Interior
{
	/*
	 * インテリアに関するマスターデータ
	 */
	public class InteriorItemMaster : ModelBase
	{
		public int item_id;
		public string name;
		public int category; // カテゴリコード
		public int type; // 種別コード
		public int present; // 贈答可能フラグ(0:不可 1:可)
		public int reverse;  // 反転を許すか
		public int oneside;  // 片側のみ設置可能か
		public int extensionable; // 1:デフォルトより多い配置が出来る
		public int animation; // アニメーションの有無
		public int width;
		public int depth;
		public int height;
		public double colligion; // 衝突判定値
		public string opt_params;
		public string comment;
		public DateTime  ins_date;
	}
}
