namespace App.View.Common.Button
{
	/// <summary>
	/// ダイアログを閉じた後に呼ばれる処理
	/// </summary>
	public delegate void CloseAction();
}
