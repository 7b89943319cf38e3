namespace App.View
{
	/// <summary>
	/// A view whose sprites are drawn at a depth given from outside.
	/// </summary>
	public interface IDepthSprite
	{
	}
}
