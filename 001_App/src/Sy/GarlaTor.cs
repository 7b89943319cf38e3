namespace Sy
{
	/// <summary>
	/// Holds the game server's domain (host[:port], no scheme); SyConfig.DomainApp reads and writes
	/// it here, so the API changer and the rest of the game see one value.
	/// </summary>
	public static class GarlaTor
	{
		public static string DomainApp = "";
	}
}
