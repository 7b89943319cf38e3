namespace App.View.Floor.Animation
{
	/// <summary>
	/// フロアの演出が終わったときに呼ばれる
	/// </summary>
	public delegate void OnFinishEvent();
}
