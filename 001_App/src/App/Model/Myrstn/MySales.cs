/*
 * Holds sales made while the player was away and reports whether any of total peco, sold foods or
 * visitors is worth showing.
 */
using System.Collections.Generic;

namespace App.Model.Myrstn
{
	/// <summary>
	/// 留守中の売り上げ
	/// </summary>
	public class MySales : ModelBase
	{
		public int totalPeco;
		public List<MySalesFood> foods;
		public List<MySalesVisitor> visitors;

		public bool hasEnableData()
		{
			// Null lists count as empty, so a zero total with null lists reports no data.
			return totalPeco > 0 || (foods != null && foods.Count > 0) || (visitors != null && visitors.Count > 0);
		}
	}

	// 売れた料理
	public class MySalesFood : ModelBase
	{
		public string name;
		public int num;
	}

	// 来たお客さん
	public class MySalesVisitor : ModelBase
	{
		public string nickname;
		public string image;
	}
}
