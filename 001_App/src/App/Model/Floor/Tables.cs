using App.Model.Floor;

namespace App.Model.Floor
{
	/// <summary>
	/// A count together with a list of tables; num is not derived from the array length.
	/// </summary>
	public class Tables : ModelBase
	{
		public int    num;
		public Table[] tables;
	}
}
