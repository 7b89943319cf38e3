namespace  App.Model
{
	/// <summary>
	/// Adds a scale and an image name to CharacterAvatar for debug display.
	/// </summary>
	public class DebugCharacterAvatar : CharacterAvatar
	{
		/// <summary>
		/// スケール
		/// </summary>
	    public float scale;

	    /// <summary>
	    /// 画像の名前
	    /// </summary>
	    public string image;
	}
}
