namespace Sy
{
	/// <summary>
	/// What the error dialog's button does.
	/// </summary>
	public enum ErrorActionState
	{
		RetryUrl,
		ReloadScene,
		AppRestart,
		AppVersionUp,
		LoginError,
	}
}
