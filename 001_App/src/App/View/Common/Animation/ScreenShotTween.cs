namespace App.View.Common.Animation
{
	/// <summary>
	/// スクリーンショットモードの出入りでUIを動かす
	/// </summary>
	public class ScreenShotTween : CommonTween
	{
	}
}
