/*
 * Carries the outcome of paying diamonds for a peco shortfall, with an ApplyType enum listing the
 * contexts it covers.
 */
namespace App.Model.ShortPeco
{
	public class ShortPecoApplyDiamond: ModelBase
	{
		public enum ApplyType
		{
			none,
			shop,
			add_stove,
			upgrade_stove,
			add_table,
			upgrade_table,
			food,
			upgrade_icebox
		};
		public bool isApplied;
		public int currentPeco;
		public int currentDiamond;
	}
}
