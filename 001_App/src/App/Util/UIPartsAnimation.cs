namespace App.Util
{
	/// <summary>
	/// The set movements of UI parts.
	/// </summary>
	public static class UIPartsAnimation
	{
		public enum AnimationType
		{
			ButtonClick,
			Ballon,
		}
	}
}
