/*
 * Holds three static flags, all false at start, that any code may read or set.
 */
namespace App
{
	/// <summary>
	/// iPad の分割画面（メニュー・左・右）を閉じたかどうか
	/// </summary>
	public class AppDelegate
	{
		public static bool unloadedIPadMenu = false;
		public static bool unloadedIPadLeft = false;
		public static bool unloadedIPadRight = false;
	}
}
