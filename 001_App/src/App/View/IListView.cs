using App.Model;

namespace App.View
{
	/// <summary>
	/// One item of a bound list, filled with its model.
	/// </summary>
	public interface IListView
	{
		void UpdateWidget(ModelBase model);
	}
}
