namespace App.Net
{
	/// <summary>
	/// Numbers the server protocol uses as defaults and flags.
	/// </summary>
	public static class Constants
	{
		public const int ZERO = 0;
		public const int ONE = 1;
	}
}
