namespace App.Model
{
	/// <summary>
	/// ユーザーが遊んでいるアプリの種類（サーバーの app_type）
	/// </summary>
	public enum AppType
	{
		bkrs3dx = 1,
	}
}
