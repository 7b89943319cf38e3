/*
 * Holds one master entry per ice box level and answers lookups by level, including whether the
 * feature is open for the current user and whether a level is the last.
 */
using System.Collections.Generic;

namespace App.Model.IceBox
{
	/// <summary>
	/// アイスボックスのレベルごとのマスター
	/// </summary>
	public class MasterList : ModelBase
	{
		public List<MasterItem> items = new List<MasterItem>();

		public MasterItem Get(int level)
		{
			return items.Find(x => x.level == level);
		}

		public MasterItem GetNext(int level)
		{
			return Get(level + 1);
		}

		// アイスボックスが使えるようになったか（レベル1の解放レベルに達している）
		public bool IsUnlocked()
		{
			MasterItem first = Get(1);
			return first != null && first.unlockUserLevel <= Global.UserService.OwnUser.level;
		}

		public bool IsMax(int level)
		{
			// With no entry for level+1 the level counts as max, so with levels 1–5, IsMax(5) is
			// true.
			return GetNext(level) == null;
		}
	}
}
