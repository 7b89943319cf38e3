namespace Sollevik
{
	/// <summary>
	/// Android permissions, named as after "android.permission.".
	/// </summary>
	public enum Permission
	{
		NONE = 0,
		CAMERA,
		READ_EXTERNAL_STORAGE,
		WRITE_EXTERNAL_STORAGE,
	}
}
