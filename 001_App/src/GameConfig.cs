/// <summary>
/// The player's uid as the screens pass it on (for example to the title's dispatcher).
/// </summary>
public static class GameConfig
{
	public static string uid;
}
