namespace App.View
{
	/// <summary>
	/// Marks the controllers (scenes, panels, dialogs) that views bind to.
	/// </summary>
	public interface IController
	{
	}
}
