/*
 * Carries a level-up result: a total count and a list of unlocked items.
 */
using System.Collections.Generic;


namespace App.Model
{
    public class LevelupResult : ModelBase
	{
		public int total;

		public List<UnlockedInfo> list;
	}
}
