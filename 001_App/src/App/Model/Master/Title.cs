/*
 * Title master record with an optional chained next title and a reward list. Its checks treat an
 * id of 0 or an empty name as no title, and require both the flag and the object for a next title.
 */
using System;
using System.Collections.Generic;
using App.Model.Common;

namespace App.Model.Master
{
	public class Title : ModelBase
	{
		public int id;
		public int group_id;
		public String name;
		public int level;
		public int need_point;

		public bool has_next;

		public Title next;

		public List<Reward> rewards;

		public bool IsNoTitle()
		{
			return id == 0 || String.IsNullOrEmpty(this.name);
		}

		public bool HasNextData()
		{
			return this.has_next && this.next!=null;
		}

		public bool HasReward()
		{
			// rewards must be non-null.
			return rewards.Count > 0;
		}

	}
}
