namespace App.Service
{
	/// <summary>
	/// One advertisement of the ad master list the server sends; nothing reads its fields yet.
	/// </summary>
	public class AdData
	{
	}
}
