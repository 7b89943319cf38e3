/*
 * Serve response data: experience gains, recipe level-up and master flags, the updated table, and
 * a check that additional experience is above zero.
 */
using App.Model.Floor;

namespace App.Model.Kitchen
{
	/// <summary>
	/// Serveのレスポンス
	/// </summary>
	public class ServeResult : ModelBase
	{
		public int recipe_exp;
		public bool is_recipe_levelup;
		public bool is_recipe_master;
		public int chef_exp;
		public int additional_exp;
		public int current_chef_exp;
		public Table table;

		public bool HasAdditionalExp()
		{
			return additional_exp > 0;
		}
	}
}
