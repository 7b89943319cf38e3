namespace App.View.Common.Rms
{
	/// <summary>
	/// RMSメッセージダイアログの演出が終わったときに呼ばれる
	/// </summary>
	public delegate void OnCompleteRmsMsgDialogAnimation();
}
