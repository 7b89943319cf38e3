namespace App.Model
{
	/// <summary>
	/// どのアプリのアカウントか（ぼくのレストラン3 / 3DX）
	/// </summary>
	public enum AppType
	{
		bkrs3,
		bkrs3dx,
	}
}
