namespace App.View.Common
{
	/// <summary>
	/// 文字送りが最後の文字まで終わったときに呼ばれる
	/// </summary>
	public delegate void OnCompleteTypeWrite();
}
